/*
 * Runs a boss on top of the regular enemy logic. Start loads stats from a BossSO, sets the
 * phase-two threshold, switches to boss music, then applies a level of at least 10. Each unpaused
 * Update dispatches on the boss type, and of the shown types only IronMaiden has behaviour: it
 * dashes at the player's position, then fires pooled projectile patterns. The isDashing and
 * isAttacking flags keep one dash-or-attack cycle running at a time. Below a third of its BossSO
 * health it switches to a spiral-and-wall pattern, and when health reaches zero it plays the base
 * death effects and calls GameManager.GameWin(false).
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyBossBehaviour : EnemyBehaviour
{
    [Header("Boss References")]
    [SerializeField] private BossSO bossSO;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Transform player;
    [SerializeField] private GameObject myHUD;

    [Header("HUD Boss")]
    [SerializeField] private TextMeshProUGUI lifeText;
    [SerializeField] private TextMeshProUGUI bossNameText;

    [Header("Common Boss Settings")]
    [SerializeField] private float dashSpeed;
    [SerializeField] private float projectileSpeed;
    [SerializeField] private GameObject projectilePrefab;

    [Header("IronMaiden")]
    [SerializeField] private Vector2 targetPosition;
    [SerializeField] private bool isDashing;
    private bool isPhaseTwo;
    private bool isAttacking;
    [SerializeField] private int numberOfWaves = 3;
    [SerializeField] private float waveInterval = 0.5f;
    private float phaseTwoHealth;
    private float attackCooldown;
    private float currentAttackTime;
    private bool alternateAttackOrigin;

    void Start()
    {
        ApplyUpgrade();
        player = PlayerBehaviour.Instance.transform;
        // Order matters: InitializeBoss reads maxHealth from the BossSO before UpdateLevel
        // rescales it.
        ApplyBossSO();
        InitializeBoss();
        UpdateLevel();
    }

    private void ApplyBossSO()
    {
        if (bossSO != null)
        {
            maxHealth = bossSO.health;
            currentHealth = bossSO.health;
            attack = bossSO.attack;
            defense = bossSO.defense;
            speed = bossSO.speed;
            // Sets the GameObject's name, which InitializeBoss then shows in the boss name text.
            name = bossSO.bossName;
            gameObject.GetComponent<ManagerAnimation>().Animator.runtimeAnimatorController = bossSO.anim;
        }
    }

    private void InitializeBoss()
    {
        // The phase-two threshold is a third of the pre-level health, for example 300 for a BossSO
        // health of 900.
        phaseTwoHealth = maxHealth / 3;
        bossNameText.text = name;
        attackCooldown = 5f;
        currentAttackTime = attackCooldown;
        ManagerSound.Instance.ChangeMusic(EventType.BossFight);
        ManagerSound.Instance.ChangeEnvironment(EventType.BossFight);
    }

    void Update()
    {
        if (!GameManager.Instance.IsPause && !PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused)
        {
            UpdateBossBehaviour();
            Death();
        }
        // Hides the boss HUD while paused.
        myHUD.SetActive(!GameManager.Instance.IsPause);

        UpdateBossHud();
    }

    protected override void UpdateLevel()
    {
        int playerLevel = PlayerBehaviour.Instance.GetLevel();
        // Player levels up to 10 give a level-10 boss. Above that, the integer Random.Range gives
        // one below to one above the player's level.
        if (playerLevel <= 10)
        {
            SetLevel(10);
        }
        else
        {
            SetLevel(Random.Range(playerLevel - 1, playerLevel + 2));
        }
        // Variação aleatória suave
        float randomFactor = 0.05f; // Variação de 5%
        float attackMultiplier = 1f + (level * 0.1f) + Random.Range(-randomFactor, randomFactor);
        float healthMultiplier = 1f + (level * 0.3f) + Random.Range(-randomFactor, randomFactor);
        float defenseMultiplier = 1f + (level * 0.2f) + Random.Range(-randomFactor, randomFactor);

        // Scales from randomEnemy or currentEnemySO rather than bossSO, so with neither set only
        // the level changes.
        if (randomEnemy != null)
        {
            attack = Mathf.RoundToInt(randomEnemy.attack * attackMultiplier);
            defense = Mathf.RoundToInt(randomEnemy.defense * defenseMultiplier);
            maxHealth = Mathf.RoundToInt(randomEnemy.health * healthMultiplier);
            currentHealth = maxHealth;
        }
        else if (currentEnemySO != null)
        {
            attack = Mathf.RoundToInt(currentEnemySO.attack * attackMultiplier);
            defense = Mathf.RoundToInt(currentEnemySO.defense * defenseMultiplier);
            maxHealth = Mathf.RoundToInt(currentEnemySO.health * healthMultiplier);
            currentHealth = maxHealth;
        }
    }

    /// <summary>
    /// Starts at -1 so the first HUD update redraws unless health is exactly -1.
    /// </summary>
    private float lastHealthUpdate = -1f;

    private void UpdateBossHud()
    {
        // The bar and text are rewritten only when health has changed since the last redraw.
        if (currentHealth != lastHealthUpdate)
        {
            healthBar.fillAmount = currentHealth / maxHealth;
            lifeText.text = $"{currentHealth} / {maxHealth}";
            lastHealthUpdate = currentHealth;
        }
    }

    private void UpdateBossBehaviour()
    {
        if (bossSO != null)
        {
            switch (bossSO.bossType)
            {
                case BossType.IronMaiden:
                    IronMaidenBehaviour();
                    break;
                case BossType.Firestarter:
                    FirestarterBehaviour();
                    break;
                case BossType.BulletForMyValentine:
                    BulletForMyValentineBehaviour();
                    break;
                case BossType.GunsNRoses:
                    GunsNRosesBehaviour();
                    break;
                case BossType.WantedDeadOrAlive:
                    WantedDeadOrAliveBehaviour();
                    break;
                case BossType.GhostRidersInTheSky:
                    GhostRidersInTheSkyBehaviour();
                    break;
            }
        }
    }

    #region Iron Maiden

    private void IronMaidenBehaviour()
    {
        // Switches to phase two once. The flag keeps it from re-entering.
        if (currentHealth <= phaseTwoHealth && !isPhaseTwo)
        {
            isPhaseTwo = true;
            attackCooldown = 3f;
        }

        // Starts a new dash only when neither a dash nor an attack cycle is running, so cycles
        // never overlap.
        if (!isDashing && !isAttacking)
        {
            StartCoroutine(DashTowardsPlayerCoroutine());
        }
    }

    private IEnumerator DashTowardsPlayerCoroutine()
    {
        isDashing = true;
        // The target is captured once, so the boss dashes to where the player was, not where the
        // player moves.
        targetPosition = player.position;
        Vector2 direction = (targetPosition - rb.position).normalized;

        anim.SetBool("attack", false);

        // Moves by dashSpeed each physics step along a fixed direction until within 1 unit of the
        // target.
        while (Vector2.Distance(rb.position, targetPosition) > 1f)
        {
            rb.MovePosition(rb.position + direction * dashSpeed * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
        }

        rb.velocity = Vector2.zero;
        isDashing = false;

        if (isPhaseTwo)
        {
            StartCoroutine(PhaseTwoAttackCycle());
        }
        else
        {
            // The attack cycle clears isAttacking when done, which lets IronMaidenBehaviour start
            // the next dash.
            StartCoroutine(AttackCycleCoroutine());
        }
    }

    private IEnumerator AttackCycleCoroutine()
    {
        isAttacking = true;
        anim.SetBool("attack", true);

        for (int wave = 0; wave < numberOfWaves; wave++)
        {
            // Each wave fires 20 projectiles. Alternating the origin rotates every other ring by
            // half a step so the gaps shift.
            PerformCircularProjectileAttack(20, projectileSpeed);
            alternateAttackOrigin = !alternateAttackOrigin;
            yield return new WaitForSeconds(waveInterval);
        }

        anim.SetBool("attack", false);
        // Rest time before the next dash can begin.
        yield return new WaitForSeconds(2f);

        isAttacking = false;
    }

    /// <summary>
    /// Here speed is the projectile speed and hides the inherited movement speed. Example: 20
    /// projectiles give an 18° step, and alternate rings start at 9°.
    /// </summary>
    private void PerformCircularProjectileAttack(int numberOfProjectiles, float speed)
    {
        float angleStep = 360f / numberOfProjectiles;
        float angleOffset = alternateAttackOrigin ? angleStep / 2 : 0;

        for (int i = 0; i < numberOfProjectiles; i++)
        {
            float angle = i * angleStep + angleOffset;
            FireProjectileAtAngle(angle, speed);
        }
    }

    private void FireProjectileAtAngle(float angle, float speed)
    {
        // If the pool returns nothing, this projectile is skipped.
        GameObject pooledBullet = ObjectPool.Instance.GetPooledObject();
        if (pooledBullet != null)
        {
            pooledBullet.GetComponent<EnemyBullet>().activeTrail = true;
            Vector3 direction = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);

            pooledBullet.transform.position = transform.position;
            pooledBullet.transform.rotation = Quaternion.identity;
            pooledBullet.GetComponent<EnemyBullet>().SetAttack(attack);
            pooledBullet.GetComponent<EnemyBullet>().Initialize(direction.normalized, speed);

            pooledBullet.SetActive(true);

            // Returns the projectile to the pool after 5 seconds.
            StartCoroutine(DeactivateProjectileAfterTime(pooledBullet, 5f));
        }
    }

    private IEnumerator PhaseTwoAttackCycle()
    {
        isAttacking = true;
        anim.SetBool("attack", true);

        // The spiral runs on its own coroutine for about 3 seconds, while this cycle waits 1
        // second and then fires the wall.
        PerformDynamicSpiralAttack(18, projectileSpeed, 3);
        yield return new WaitForSeconds(1f);

        PerformWallOfBullets(5, projectileSpeed);
        yield return new WaitForSeconds(2f);

        anim.SetBool("attack", false);
        isAttacking = false;
    }

    private void PerformDynamicSpiralAttack(int projectilesPerWave, float speed, float duration)
    {
        StartCoroutine(DynamicSpiralCoroutine(projectilesPerWave, speed, duration));
    }

    private IEnumerator DynamicSpiralCoroutine(int projectilesPerWave, float speed, float duration)
    {
        float elapsedTime = 0f;
        float rotationSpeed = 100f;

        while (elapsedTime < duration)
        {
            // Example: 18 projectiles give a 20° step. Adding elapsedTime × 100 turns each 0.1 s
            // wave 10° further.
            float angleStep = 360f / projectilesPerWave;

            for (int i = 0; i < projectilesPerWave; i++)
            {
                float angle = i * angleStep + (elapsedTime * rotationSpeed);
                FireProjectileAtAngle(angle, speed);
            }

            elapsedTime += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void PerformWallOfBullets(int rows, float speed)
    {
        float spacing = 1.5f;
        // With 5 rows and 1.5 spacing, the start point is 3.75 units left, so bullets spawn at
        // −3.75, −2.25, −0.75, 0.75 and 2.25 relative to the boss.
        Vector2 startPosition = transform.position - new Vector3(rows / 2f * spacing, 0, 0);

        for (int row = 0; row < rows; row++)
        {
            Vector2 spawnPosition = startPosition + new Vector2(row * spacing, 0);
            // Every wall bullet travels straight down.
            FireProjectileStraight(spawnPosition, Vector2.down, speed);
        }
    }

    private void FireProjectileStraight(Vector2 position, Vector2 direction, float speed)
    {
        GameObject pooledBullet = ObjectPool.Instance.GetPooledObject();
        if (pooledBullet != null)
        {
            pooledBullet.transform.position = position;
            pooledBullet.transform.rotation = Quaternion.identity;
            pooledBullet.GetComponent<EnemyBullet>().SetAttack(attack);
            pooledBullet.GetComponent<EnemyBullet>().Initialize(direction.normalized, speed);

            pooledBullet.SetActive(true);

            StartCoroutine(DeactivateProjectileAfterTime(pooledBullet, 5f));
        }
    }

    private IEnumerator DeactivateProjectileAfterTime(GameObject projectile, float time)
    {
        yield return new WaitForSeconds(time);
        // Turns the trail off before deactivating so the pooled bullet is reused without one
        // unless re-enabled.
        projectile.GetComponent<EnemyBullet>().activeTrail = false;
        projectile.SetActive(false);
    }
    #endregion

    #region Firestarter
    private void FirestarterBehaviour()
    {
    }
    #endregion

    #region Bullet For My Valentine
    private void BulletForMyValentineBehaviour()
    {
    }
    #endregion

    #region Guns N Roses
    private void GunsNRosesBehaviour()
    {
    }
    #endregion

    #region Wanted: Dead Or Alive
    private void WantedDeadOrAliveBehaviour()
    {
    }
    #endregion

    #region Ghost Riders in the Sky
    private void GhostRidersInTheSkyBehaviour()
    {
    }
    #endregion

    protected override void Death()
    {
        // Unlike the base class, this checks health alone before running the death effects and
        // ending the game.
        if (currentHealth <= 0)
        {
            HandleDeathEffects();
            GameManager.Instance.GameWin(false);
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            // Contact with anything tagged Player deals the boss's attack to the player.
            PlayerBehaviour.Instance.GetHit(attack);
        }
    }
}
