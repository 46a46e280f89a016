/*
 * Links a button to the page object whose active state ButtonSelected checks.
 */
using UnityEngine;

public class MenuPage : MonoBehaviour
{
    public GameObject page;
}
