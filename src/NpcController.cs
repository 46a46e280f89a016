/*
 * When the object starts, gives the Animator on the same object the controller held in npcSO.anim.
 */
using UnityEngine;

public class NpcController : MonoBehaviour
{
    [Header("References")]
    public NpcSO npcSO;

    private void Start()
    {
        GetComponent<Animator>().runtimeAnimatorController = npcSO.anim;
    }
}
