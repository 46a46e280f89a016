/*
 * Forwards animator parameter and layer calls to a serialized Animator and skips each call when
 * none is assigned. Every frame it sets the Animator's speed from the game's pause flag, so
 * animation freezes while paused.
 */
using UnityEngine;

public class ManagerAnimation : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Animator animator;

    public Animator Animator { get => animator; set => animator = value; }

    /// <summary>
    /// Speed is set every frame from the pause flag, so any other change to Animator.speed is
    /// overwritten; with no GameManager or no Animator it is left untouched.
    /// </summary>
    void Update()
    {
        if (GameManager.Instance != null && Animator != null)
        {
            if (GameManager.Instance.IsPause)
            {
                Animator.speed = 0;
            }
            else
            {
                Animator.speed = 1;
            }
        }
    }

    /// <summary>
    /// Parameter names are passed as given. A name that is not in the controller goes straight to
    /// Unity's Animator, and nothing here checks it.
    /// </summary>
    public void SetBool(string name, bool value)
    {
        if (Animator != null)
        {
            Animator.SetBool(name, value);
        }
    }
    public void SetTrigger(string name)
    {
        if (Animator != null)
        {
            Animator.SetTrigger(name);
        }
    }
    public void SetFloat(string name, float value)
    {
        if (Animator != null)
        {
            Animator.SetFloat(name, value);
        }
    }
    public void SetInteger(string name, int value)
    {
        if (Animator != null)
        {
            Animator.SetInteger(name, value);
        }
    }
    public void SetLayerWeight(int layerIndex, float weight)
    {
        if (Animator != null)
        {
            Animator.SetLayerWeight(layerIndex, weight);
        }
    }
    public void SetRuntimeAnimatorController(RuntimeAnimatorController controller)
    {
        animator.runtimeAnimatorController = controller;
    }
}
