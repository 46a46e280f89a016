/*
 * Base component for combatants. It holds level, experience and combat stats for subclasses, a
 * status value, and the audio clips for attacking, being hit and dying. Every sound method plays
 * its clip through ManagerSound's PlayAudioAttack, including the hit and death sounds.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    [Header("Stats")]
    [SerializeField] protected int level;
    [SerializeField] protected int xp;
    [SerializeField] protected int currentXp;
    [SerializeField] protected float maxHealth;
    [SerializeField] protected float currentHealth;
    [SerializeField] protected float speed;
    [SerializeField] protected float attack;
    [SerializeField] protected float defense;
    [SerializeField] protected float currentDamage;

    [Header("References")]
    [SerializeField] protected ManagerAnimation anim;
    
    [Header("Status")]
    [SerializeField] protected Status status;
    
    [Header("Clips")]
    [SerializeField] private AudioClip clipAttack;
    [SerializeField] private AudioClip clipHit;
    [SerializeField] private AudioClip clipDie;

    /// <summary>
    /// Protected, so only subclasses can set an arbitrary status. Other callers can only reset it
    /// to idle through SetIdle.
    /// </summary>
    protected void ChangeStatus(Status value)
    {
        status = value;
    }

    public void SetIdle()
    {
        ChangeStatus(Status.idle);
    }

    public Status GetStatus()
    {
        return status;
    }

    public void PlaySoundAttack()
    {
        ManagerSound.Instance.PlayAudioAttack(clipAttack);
    }

    /// <summary>
    /// Unlike the other sound methods, this one plays a clip supplied by the caller.
    /// </summary>
    public void PlaySoundShoot(AudioClip audioShoot)
    {
        ManagerSound.Instance.PlayAudioAttack(audioShoot);
    }

    protected void PlaySoundHit()
    {
        ManagerSound.Instance.PlayAudioAttack(clipHit);
    }

    protected void PlaySoundDie()
    {
        ManagerSound.Instance.PlayAudioAttack(clipDie);
    }
}
