/*
 * Per-NPC animation data; NpcDialogueController assigns animFrame to its animator.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "npc", menuName = "ScriptableObjects /New NPC", order = 7)]
public class NpcSO : ScriptableObject
{
    [Header("Animator")]
    public RuntimeAnimatorController anim;
    public RuntimeAnimatorController animFrame;
}
