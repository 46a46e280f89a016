/*
 * Holds one boss's editable data as an asset created from the editor menu: name, combat stats,
 * bounty, animator controller, weapon prefab and BossType.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "NewBossSO", menuName = "ScriptableObjects/New Boss", order = 4)]
public class BossSO: ScriptableObject
{
    [Header("Boss Stats")]
    public string bossName;
    public float health;
    public float attack;
    public float defense;
    public float speed;
    public float bounty;

    [Header("Animator")]
    public RuntimeAnimatorController anim;

    [Header("Weapon")]
    public GameObject weapon;

    [Header("Type")]
    public BossType bossType;
}
