/*
 * Asset holding one enemy variant's base stats, optional weapon, animator controller and
 * EnemyType. EnemySpecialBehaviour copies the stats from a randomly chosen asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "enemy", menuName = "ScriptableObjects /New Enemy", order = 2)]
public class EnemySO : ScriptableObject
{

    [Header("Base Stats")]
    public float health;
    public float speed;
    public float attack;
    public float defense;
    public float bounty;


    [Header("Weapons")]
    public GameObject weapon;


    [Header("Animator")]
    public RuntimeAnimatorController anim;


    [Header("Type")]
    public EnemyType enemyType;

    public float additionalXp;
}
