/*
 * On Start, spawns every weapon prefab in the list as a child of this object, unless canUseWeapon
 * is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private List<GameObject> weapons;
    [SerializeField] private bool canUseWeapon = true;

    private void Start()
    {
        if (canUseWeapon)
        {
            foreach (GameObject weapon in weapons)
            {
                Instantiate(weapon, transform);
            }
        }
    }
}
