/*
 * Runs a spell projectile in two phases, split by a stop timer. While waiting, it aims at the
 * nearest enemy within range, or along the shared aim direction if there is none, and it can hide
 * its sprite and freeze its animator. Once the wait ends, it enables its collider and sprite and
 * plays its shoot sound once. It then moves forward or homes back to its parent, and it is
 * destroyed after its lifetime. On trigger hits it applies stand-specific effects to enemies and
 * filters out some tags; for the remaining hits it can become a returning hammer, spawn extra
 * objects, and destroy itself unless marked indestructible.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Magic : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private string nameStand;
    [SerializeField] private CapsuleCollider2D capsuleCollider2D;

    [Header("Settings")]
    [SerializeField] private bool isFollow = true;
    [SerializeField] private bool isHidening;
    [SerializeField] private float speed;
    [SerializeField] private float range = 5f;
    [SerializeField] private float lifeTimer;
    /// <summary>
    /// Lifetime counter; it only advances in the active phase, after stopTimer has elapsed.
    /// </summary>
    private float currlife;

    [SerializeField] private float stopTimer;
    /// <summary>
    /// This counter keeps growing, so once it reaches stopTimer every later frame stays in the
    /// active branch.
    /// </summary>
    private float currStop;

    [SerializeField] private float instantiateMagicDuration;
    [SerializeField] private GameObject instantiateMagicPrefab;
    [SerializeField] private Vector3 magicPrefabVector;
    [SerializeField] private Vector3 magicPrefabAngleVector;

    [SerializeField] private bool canInstantiateMagic;
    [SerializeField] private bool indestructible;
    [SerializeField] private bool isFraction;

    [SerializeField] private LayerMask enemyLayer;

    [Header("ShadowWhisper")]
    [SerializeField] private bool isShadow;
    [SerializeField] private GameObject shadowMagic;
    [SerializeField] private int shadowMagicDuration;

    [Header("ThunderRose")]
    [SerializeField] private bool isHammer;
    [SerializeField] private bool canFollow;

    [Header("Audio")]
    [SerializeField] protected AudioClip clipShoot;
    [SerializeField] protected AudioClip clipTap;

    /// <summary>
    /// A one-shot latch cleared by PlayAudioShoot, so the shoot clip plays once per object even
    /// though the active branch calls it every frame.
    /// </summary>
    [SerializeField] private bool canAudioShoot = true;


    [SerializeField] private Vector3 lastAimDirection;
    [SerializeField] private bool onGamePadUse;



    private void Update()
    {

        if (GameManager.Instance.IsPause) return;
        // Instances with isFraction set skip all of Update, so neither timer advances and the
        // lifetime destroy here never fires for them.
        if (isFraction) return;

        currStop += Time.deltaTime;

        if (currStop >= stopTimer)
        {
            if (isFollow)
            {
                // The heading comes from the rotation that Aim last set during the waiting phase.
                transform.Translate(Vector3.right * Time.deltaTime * speed);
            }

            if (canFollow)
            {
                FollowStand();
            }

            if (isHidening)
            {
                gameObject.GetComponent<Animator>().speed = 1f;
            }

            // The collider and sprite are switched on every active frame; nothing in this class
            // turns the collider off.
            capsuleCollider2D.enabled = true;
            PlayAudioShoot();
            sprite.enabled = true;
            currlife += Time.deltaTime;
            if (currlife >= lifeTimer)
            {

                Destroy(this.gameObject);
            }
        }
        else
        {
            // Aim runs only while waiting, so the heading is frozen from the moment the projectile
            // starts moving.
            Aim();
            if (isHidening)
            {
                gameObject.GetComponent<Animator>().speed = 0f;
                sprite.enabled = false;
                
            }
        }


    }

    private void PlayAudioShoot()
    {
        if (canAudioShoot)
        {
            ManagerSound.Instance.PlayAudioAttack(clipShoot);
            canAudioShoot = false;
        }

    }
    public void SetStandName(string name)
    {
        nameStand = name;
    }

    private void Aim()
    {
        Transform target = GetClosestEnemyInRange();

        if (target != null)
        {
            Vector3 direction = target.position - transform.position;
            Vector3 dirNormalized = direction.normalized;

            // The angle is in degrees from the x axis. A direction of (0, 1), for example, gives
            // 90, which turns local right to point up.
            float angle = Mathf.Atan2(dirNormalized.y, dirNormalized.x) * Mathf.Rad2Deg;

            transform.rotation = Quaternion.Euler(0f, 0f, angle);

            // The sprite is flipped when aiming left, so it is not drawn upside down after
            // rotating past 90 degrees.
            sprite.flipY = dirNormalized.x < 0;
        }
        else
        {
            Vector3 aimDirection = GlobalAimManager.Instance.GetAimDirection();
            Vector3 mousePosition = transform.position + aimDirection;
            // This difference equals aimDirection itself. A zero direction gives Atan2(0, 0) = 0,
            // which points right.
            Vector3 direction = mousePosition - transform.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);

            // Connect sprite with mirror method for true or false value.
            sprite.flipY = direction.x < 0;
        }
    }


    private Transform GetClosestEnemyInRange()
    {
        // This is a linear scan over every enemy-layer collider in the circle. On equal distances
        // the first one found is kept, and an empty result returns null, which makes Aim fall back
        // to the shared direction.
        Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, range, enemyLayer);
        Transform closestEnemy = null;
        float shortestDistance = Mathf.Infinity;

        foreach (Collider2D enemy in enemies)
        {
            float distance = Vector3.Distance(transform.position, enemy.transform.position);
            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                closestEnemy = enemy.transform;
            }
        }

        return closestEnemy;
    }

    /// <summary>
    /// Draws the targeting range in the editor while the object is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    private void FollowStand()
    {
        float distance = Vector2.Distance(transform.position, transform.parent.position);
        Vector2 direction = (transform.position - transform.parent.position).normalized;

        // The lerp factor is speed times deltaTime. With speed 5 at 60 frames per second, each
        // frame closes about 8% of the remaining gap to the parent. A parent transform is
        // required.
        transform.position = Vector2.Lerp(transform.position, transform.parent.position, speed * Time.deltaTime);

        // Within 0.8 units of the parent, destruction is scheduled one second later.
        if (distance <= 0.8f)
        {
            Destroy(gameObject, 1f);
        }
    }

    private void instantiateMagic()
    {
        GameObject magicSmallEntity = Instantiate(instantiateMagicPrefab, transform.position + magicPrefabVector, Quaternion.Euler(magicPrefabAngleVector));
        Destroy(magicSmallEntity, instantiateMagicDuration);
        // Clearing the flag here means the check at the end of OnTriggerEnter2D destroys this
        // object on the same hit that spawned the extra magic.
        indestructible = false;

    }




    private void OnTriggerEnter2D(Collider2D coll)
    {

        // Enemy effects apply before the tag filter below. They are keyed by the stand name passed
        // through SetStandName.
        if (coll.CompareTag("Enemy"))
        {
            if (nameStand == "Shadow Whisper")
            {
                coll.gameObject.GetComponent<EnemyBehaviour>().Paralyze();
            }
            if (nameStand == "ClockSword")
            {

                coll.gameObject.GetComponent<EnemyBehaviour>().Reverse();
            }
        }


        if (coll.gameObject.tag == "Player") return;
        if (coll.gameObject.tag == "Bullet") return;
        if (coll.gameObject.tag == "Coletable") return;
        if (coll.gameObject.tag == "Stand") return;
        if (coll.gameObject.tag == "Contemptible") return;


        // A hammer plays its tap sound, then stops moving forward and homes back to its parent in
        // each active frame.
        if (isHammer)
        {
            ManagerSound.Instance.PlayAudioAttack(clipTap);
            canFollow = true;
            isFollow = false;

        }


        if (canInstantiateMagic)
        {
            instantiateMagic();
        }

        if (isShadow)
        {
            GameObject shadowWalk = Instantiate(shadowMagic, transform.position, Quaternion.identity);
            // The shadow object lives for shadowMagicDuration whole seconds.
            Destroy(shadowWalk, shadowMagicDuration);
        }
        // Tag-filtered hits return before this point, so they never destroy the projectile.
        if (!indestructible)
        {
            Destroy(this.gameObject);

        }
    }





}
