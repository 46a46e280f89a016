/*
 * Controls an experience pickup. Once the player enters its detection circle, it plays a particle
 * effect and drifts away with rising speed until delayTimer runs out, then homes in on the player.
 * Touching the player outside a level-up grants xpGain and destroys the pickup. The sprite is
 * chosen from the XP amount once, in Start.
 */
using UnityEngine;

public class Xp : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private ParticleSystem particle;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private System.Collections.Generic.List<Sprite> xpSprites;

    [Header("Settings")]
    [SerializeField] private int xpGain;
    [SerializeField] private float speed = 5f;
    [SerializeField, Range(0,1)] private float radius;
    [SerializeField] private LayerMask layer;
    [SerializeField] private float delayTimer = 2f;
    [SerializeField] private float acceleration = 2f;

    private float currentSpeed;
    private bool isMovingAway;
    /// <summary>
    /// Set true on the first detection and never cleared.
    /// </summary>
    private bool detectPlayer;
    private bool timerStarted;
    public int XpGain { get { return xpGain; } set { xpGain = value; } }

    private System.Collections.Generic.Dictionary<int, Sprite> xpSpriteDict;


    private void Start()
    {
        // Sprites are taken from xpSprites by index, so the list must hold at least four entries
        // or this throws.
        xpSpriteDict = new System.Collections.Generic.Dictionary<int, Sprite>
        {
            { 1, xpSprites[0] },
            { 80, xpSprites[1] }, 
            { 160, xpSprites[2] }, 
            { 240, xpSprites[3] }
        };

        UpdateSpriteBasedOnXp();
    }


    void Update()
    {
        DetectPlayer();

        if (detectPlayer && !timerStarted)
        {
            StartMovingAway();
        }

        if (timerStarted)
        {
            if (isMovingAway)
            {
                MoveAwayFromPlayer();
            }
            else
            {
                MoveTowardsPlayer();
            }
        }
    }

    private void StartMovingAway()
    {
        timerStarted = true;
        isMovingAway = true;

        if (!particle.isPlaying)
        {
            particle.Play();
        }
    }

    private void MoveAwayFromPlayer()
    {
        delayTimer -= Time.deltaTime;

        if (delayTimer <= 0)
        {
            // Speed resets to 0 so the approach starts from rest; delayTimer is not restored, so
            // the drift away happens once.
            isMovingAway = false;
            currentSpeed = 0;
        }
        else
        {
            // With speed 5 and acceleration 2, currentSpeed reaches 1 after one second, so the
            // pickup then moves away at 2.5 units per second.
            currentSpeed += acceleration / 2f * Time.deltaTime;

            float moveSpeed = (speed / 2f) * Time.deltaTime;
            Vector2 direction = (transform.position - PlayerBehaviour.Instance.transform.position).normalized;
            transform.position += (Vector3)direction * moveSpeed * currentSpeed;
        }
    }

    private void MoveTowardsPlayer()
    {
        currentSpeed += acceleration * Time.deltaTime;

        // MoveTowards caps each step at the remaining distance, so the pickup stops on the player
        // instead of overshooting.
        transform.position = Vector2.MoveTowards(transform.position, PlayerBehaviour.Instance.transform.position, currentSpeed * Time.deltaTime);
    }

    private void DetectPlayer()
    {
        Collider2D findPlayer = Physics2D.OverlapCircle(transform.position, radius, layer);

        if (findPlayer != null)
        {
            detectPlayer = true;
        }
    }

    private void UpdateSpriteBasedOnXp()
    {
        // Picks the largest threshold not above xpGain: 170 gives 160 and xpSprites[2], while 0 or
        // a negative value gives 1 and xpSprites[0].
        int key = xpGain >= 240 ? 240 :
          xpGain >= 160 ? 160 :
          xpGain >= 80 ? 80 : 1;
        spriteRenderer.sprite = xpSpriteDict[key];
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // During a level-up the touch is ignored, and since this runs only on entry, the pickup is
        // collected only after another entry.
        if (collision.gameObject.tag == "Player" && !GameManager.Instance.IsLevelUp)
        {
            PlayerBehaviour.Instance.GetComponent<ManagerLevel>().GainXP(XpGain);
            Destroy(gameObject);
        }
    }
}
