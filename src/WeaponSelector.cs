/*
 * Saves a weapon index that Weapon reads on its next Awake.
 */
using UnityEngine;

public class WeaponSelector : MonoBehaviour
{
    public void SetWeaponDataIndex(int index)
    {
        PlayerPrefs.SetInt("WeaponDataIndex", index);
    }


}
