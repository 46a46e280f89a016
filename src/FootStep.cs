using UnityEngine;

public class FootStep : MonoBehaviour
{
    [Header("References")]
    [SerializeField] AudioClip[] clipsStepHard; //clips for hard ground
    [SerializeField] AudioClip[] clipsStepSoft; //clips for soft ground
    [SerializeField] AudioSource audioSource;
    [SerializeField] int groundType;
    AudioClip clip;

    void Start()
    {
        //get component at Start, not desirable in Update
        audioSource = GetComponent<AudioSource>();
    }

    void Step()
    {
        //play diffrent sounds based on ground type
        switch (groundType)
        {
            case 0:
                clip = GetRandomClipStepHard();
                break;
            case 1:
                clip = GetRandomClipStepSoft();
                break;
        }
        // With a groundType other than 0 or 1, clip keeps its last chosen value, so that sound
        // repeats.
        audioSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so every index is valid, but an empty array
    /// throws.
    /// </summary>
    AudioClip GetRandomClipStepHard()
    {
        //retuns random clip from clips for hard ground
        return clipsStepHard[Random.Range(0,clipsStepHard.Length)];
    }
    AudioClip GetRandomClipStepSoft()
    {
        //retuns random clip from clips for soft ground
        return clipsStepSoft[Random.Range(0,clipsStepSoft.Length)];
    }

    /// <summary>
    /// Only entering a trigger changes groundType, and leaving it keeps the last surface.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        //set the right ground type by layer names
        if (collision.gameObject.layer == LayerMask.NameToLayer("GroundHard"))
        {
            groundType = 0;
        }
        if (collision.gameObject.layer == LayerMask.NameToLayer("GroundSoft"))
        {
            groundType = 1;
        }
    }
}
