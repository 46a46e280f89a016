/*
 * A singleton audio player that survives scene loads: the first instance is stored statically and
 * marked DontDestroyOnLoad, and later copies destroy themselves. Short effects play as one-shots
 * on the sfx or attack source. Music and ambience each have their own source and are switched by
 * an EventType.
 */
using UnityEngine;

public class ManagerSound : MonoBehaviour
{
    [Header("Audio Sources")]
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource environmentSource;
    [SerializeField] private AudioSource sfxSource;
    [SerializeField] private AudioSource attackSource;

    [Header("Clips")]
    [SerializeField] private AudioClip clickClip;
    [SerializeField] private AudioClip dodgeClip;

    [Header("Boss Fight")]
    [SerializeField] private AudioClip bossFightMusic;
    [SerializeField] private AudioClip bossFightEnvironment;

    private static ManagerSound instance;
    public static ManagerSound Instance => instance;

    private void Awake()
    {
        // A second copy, for example from reloading a scene that contains one, destroys its whole
        // GameObject, so the first instance's clips stay in use.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayAudioSFX(AudioClip clip)
    {
        // PlayOneShot lets several clips overlap on one source without replacing its assigned
        // clip.
        sfxSource.PlayOneShot(clip);
    }

    public void PlayAudioClick()
    {
        sfxSource.PlayOneShot(clickClip);
    }

    public void PlayAudioAttack(AudioClip clip)
    {
        attackSource.PlayOneShot(clip);
    }

    public void PlayAudioDodge()
    {
        sfxSource.PlayOneShot(dodgeClip);
    }

    /// <summary>
    /// Only BossFight sets a clip; any other value replays whatever clip is already assigned. Play
    /// restarts the clip from its beginning even if it is already playing.
    /// </summary>
    public void ChangeMusic(EventType eventType)
    {
        switch (eventType)
        {
            case EventType.BossFight:
                musicSource.clip = bossFightMusic;
                break;
        }
        musicSource.Play();
    }

    public void ChangeEnvironment(EventType eventType)
    {
        switch (eventType)
        {
            case EventType.BossFight:
                environmentSource.clip = bossFightEnvironment;
                break;
        }
        environmentSource.Play();
    }
}
