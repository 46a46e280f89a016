/*
 * Editor-created asset holding one wanted NPC's name, portrait sprite and base bounty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewWantedNPC", menuName = "ScriptableObjects/WantedNPC", order = 8)]
public class WantedNPCSO : ScriptableObject
{
    public string npcName;
    public Sprite npcImage;
    public int baseReward;
}
