/*
 * Pooled enemy projectile that moves itself each frame along a set direction and damages the
 * player on contact. Initialize sets the direction and speed, ResetProjectile clears them, and any
 * hit resets the bullet and then returns it to ObjectPool. Movement stops while GameManager or the
 * player's UpgradeController reports a pause.
 */
using UnityEngine;


public class EnemyBullet : MonoBehaviour
{
    [Header("Setting")]
    [SerializeField] private float speed;
    [SerializeField] private float attack;

    private Vector3 direction;
    [SerializeField]
    private GameObject trail;
    private TrailRenderer trailRenderer;
    public bool activeTrail;
    private bool isPaused;
    private bool playerPause;

    private void Awake()
    {
        if (trail != null)
        {
            trailRenderer = trail.GetComponent<TrailRenderer>();

        }

    }
    public void Initialize(Vector3 direction, float speed)
    {
        this.direction = direction;
        this.speed = speed;
        if (trail != null)
        {
            trail.SetActive(true);
            if (trailRenderer != null)
                trailRenderer.Clear();
        }

    }

    private void Update()
    {

        // If an instance is missing, the pause value from the last frame is kept.
        if (GameManager.Instance != null)
        {
            isPaused = GameManager.Instance.IsPause;

        }
        if (PlayerBehaviour.Instance != null)
        {
            playerPause = PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused;

        }

        if (!isPaused && !playerPause)
        {
            // Moves in world space regardless of rotation. For example, speed 4 covers 4 units per
            // second.
            transform.position += direction * speed * Time.deltaTime;
            if (trail != null)
            {
                // The trail follows activeTrail only while moving, so a paused bullet keeps its
                // current trail state.
                trail.SetActive(activeTrail);
            }
        }

    }

    public void ResetProjectile()
    {
        activeTrail = false;
        direction = Vector3.zero;
        speed = 0;
        // Zeroing position and rotation leaves a reused bullet in a known state until the shooter
        // places it.
        transform.rotation = Quaternion.identity;
        transform.position = Vector3.zero;
        if (trail != null)
        {
            trail.SetActive(false);
        }
    }
    public void SetAttack(float value)
    {
        attack = value;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {

        if (coll.CompareTag("Player"))
        {
            PlayerBehaviour.Instance.GetHit(attack);
            ReturnProjectileToPool();
        }
        else if (coll.CompareTag("Enemy") || coll.CompareTag("Bullet") ||
                     coll.CompareTag("Coletable") || coll.CompareTag("Stand") ||
                    coll.CompareTag("Contemptible"))
        {
            // Colliders with these tags pass through without ending the bullet. Any other collider
            // sends it back to the pool.
            return;
        }
        else
        {
            ReturnProjectileToPool();
        }



    }
    private void ReturnProjectileToPool()
    {
        activeTrail = false;
        ResetProjectile();
        ObjectPool.Instance.ReturnToPool(gameObject);
    }

}
