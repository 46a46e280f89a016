/*
 * A weapon asset made from the editor's create menu, holding its timers, stats, sprite, animator
 * controller, type and shot sound. Weapon copies these values on Awake.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewWeaponSO", menuName = "ScriptableObjects/New Weapon", order = 7)]
public class WeaponSO : ScriptableObject
{
    [Header("Timers")]
    public float gunTimer;
    public float reloadTimer;

    [Header("Stats")]
    public float damage;
    public int maxShoots;


    [Header("Animator")]
    public Sprite sprite;
    public RuntimeAnimatorController anim;

    [Header("Type")]
    public WeaponType weaponType;

    [Header("Effects")]    
    public GameObject bulletPrefab;



    [Header("Audio")]
    public AudioClip shootClip;


}
