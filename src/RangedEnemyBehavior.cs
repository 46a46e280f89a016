/*
 * Ranged enemy that keeps its distance and fires pooled EnemyBullet projectiles at the player.
 * Each unpaused physics step, it counts down moveDelay, then approaches until within attackRange
 * and tries to shoot on a cooldown. It also runs the shared paralysis, bleeding and death checks
 * and aims its weapon sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RangedEnemyBehavior : EnemyBehaviour
{
    [Header("Ranged Attack")]
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private float attackCooldown = 2f;
    [SerializeField] private float attackRange = 1.5f;

    private float lastAttackTime;
    [SerializeField] private GameObject weaponObjct;
    [SerializeField] private SpriteRenderer weaponSprite;
    private void Start()
    {
        base.Start();
        // Each enemy gets its own range between 0.6 and the inspector value, so 0.6 to 1.5 with
        // the default.
        attackRange = Random.Range(0.6f, attackRange);

    }

    private void FixedUpdate()
    {
        if (!GameManager.Instance.IsPause && !PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused)
        {
            if (!PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused)
            {
                // Nothing moves or shoots until moveDelay reaches 0.
                moveDelay -= Time.deltaTime;
                if (detectPlayer)
                {
                    if (moveDelay <= 0)
                    {
                        // Stops advancing once in range but keeps shooting.
                        if (!IsPlayerInRange())
                        {
                            MoveTowardsPlayer();
                        }

                        TryAttack();
                    }
                }
                else
                {

                    transform.position = Vector3.MoveTowards(transform.position, initalPosition, speed * Time.deltaTime);
                }
                if (isParalyzed)
                {
                    Paralyze();
                }

                DetectPlayer();
                Bleeding();
                Death();
                WeaponRotation();

            }
        }
        UpdateHud();
    }
    private void WeaponRotation()
    {
        if (PlayerBehaviour.Instance != null)
        {
            Vector3 direction = PlayerBehaviour.Instance.transform.position - transform.position;

            // Rotates the weapon to face the player. A player directly to the left gives 180°, and
            // flipY keeps the sprite upright.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            weaponSprite.flipY = direction.x < 0;

            weaponObjct.transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }

    }
    private bool IsPlayerInRange()
    {
        return Vector3.Distance(playerTransform.position, transform.position) <= attackRange;
    }


    private void TryAttack()
    {
        // lastAttackTime starts at 0, so the first shot waits until Time.time reaches
        // attackCooldown, then fires once every 2 s by default.
        if (Time.time >= lastAttackTime + attackCooldown)
        {
            ShootProjectile();
            lastAttackTime = Time.time;
        }
    }

    private void ShootProjectile()
    {
        if (projectilePrefab != null)
        {
            Vector3 direction = (playerTransform.position - transform.position).normalized;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            GameObject projectile = ObjectPool.Instance.GetPooledObject();
            if (projectile != null)
            {
                EnemyBullet projectileScript = projectile.GetComponent<EnemyBullet>();
                projectileScript.activeTrail = true;
                projectile.transform.position = transform.position;
                projectile.transform.rotation = Quaternion.Euler(0f, 0f, angle);
                // If the pooled bullet has never been active, Awake runs on this call, so its
                // trail renderer is cached before Initialize clears it.
                projectile.SetActive(true);

                // Bullets always travel at 4 units per second and carry this enemy's attack.
                projectileScript.Initialize(direction, 4);
                projectileScript.SetAttack(attack);
                StartCoroutine(DeactivateProjectileAfterTime(projectile, 5f));
            }
        }
    }

    private IEnumerator DeactivateProjectileAfterTime(GameObject projectile, float time)
    {
        // Hides the bullet 5 s after firing, whether or not it has hit something.
        yield return new WaitForSeconds(time);
        projectile.GetComponent<EnemyBullet>().activeTrail = false;

        projectile.SetActive(false);
    }
}
