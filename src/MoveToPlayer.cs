/*
 * Once the player comes within a small radius, the object first drifts away from the player for
 * delayTimer seconds and then chases them with rising speed. Detection latches: after the first
 * hit the object never returns to idle, and nothing here ends the chase.
 */
using UnityEngine;

public class MoveToPlayer : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField]
    private float speed = 5f;
    /// <summary>
    /// Detection radius, limited to 0 to 1 world units in the inspector.
    /// </summary>
    [SerializeField][Range(0, 1)]
    private float radius;
    /// <summary>
    /// Counted down in place and never reset, so the retreat happens only once per object.
    /// </summary>
    [SerializeField]
    private float delayTimer = 2f;
    [SerializeField]
    private LayerMask layer;
    [SerializeField]
    private float acceleration = 2f;

    private float currentSpeed;
    private bool isMovingAway = false;
    private bool detectPlayer = false;
    private bool timerStarted = false;

    private void Update()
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
    }
    private void MoveAwayFromPlayer()
    {
        delayTimer -= Time.deltaTime;

        if (delayTimer <= 0)
        {
            isMovingAway = false;
            // Speed restarts at zero so the chase begins slowly.
            currentSpeed = 0;
        }
        else
        {
            // During the retreat currentSpeed grows at half the acceleration and multiplies a
            // half-speed step. With the defaults, after one second currentSpeed is 1 and each
            // frame moves 2.5 × deltaTime.
            currentSpeed += (acceleration / 2) * Time.deltaTime;
            float moveSpeed = (speed / 2) * Time.deltaTime;
            Vector2 direction = (transform.position - PlayerBehaviour.Instance.transform.position).normalized;
            transform.position += (Vector3)direction * moveSpeed * currentSpeed;
        }
    }
    private void MoveTowardsPlayer()
    {
        // Speed grows by acceleration every second with no cap, and MoveTowards stops on the
        // player instead of overshooting.
        currentSpeed += acceleration * Time.deltaTime;
        transform.position = Vector2.MoveTowards(transform.position,
        PlayerBehaviour.Instance.transform.position, currentSpeed * Time.deltaTime);
    }
    private void DetectPlayer()
    {
        if (Physics2D.OverlapCircle(transform.position, radius, layer) != null)
        {
            detectPlayer = true;
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
