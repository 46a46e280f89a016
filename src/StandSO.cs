using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-stand data copied into StandBehaviour on start. List order matters because each ability
/// reads fixed indexes.
/// </summary>
[CreateAssetMenu(fileName = "Stand", menuName = "ScriptableObjects/New Stand", order = 1)]
public class StandSO : ScriptableObject
{
    [Header("Stats")]
    public StandBehaviour.StandType standType;

    [Header("Animation")]
    public RuntimeAnimatorController controller;
    public RuntimeAnimatorController controllerShiny;

    // Projetil utilizado por cada Stand magico
    public List<GameObject> magicProjectiles = new List<GameObject>();
    // Delay para cada ataque dos stands magicos
    public List<float> delays = new List<float>();
}
