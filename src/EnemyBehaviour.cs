/*
 * Drives a regular enemy by loading its stats from ScriptableObject data, chosen by game time
 * and/or at random, then scaling them by a level rolled near the player's level. Each physics step
 * it either chases the player or walks back to its spawn point, then updates detection, ticks
 * paralysis and bleeding, and checks for death. Damage comes from bullet triggers, particle
 * collisions and SetDamege, and real bullets can start paralysis or bleeding. On death it spawns
 * shatter pieces and an XP drop and reports points and a kill to ScoreManager. Movement, status
 * effects and death pause with the game or the player's time-pause upgrade, but the HUD keeps
 * refreshing.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyBehaviour : Character
{
    [Header("Base Stats")]
    [SerializeField] protected List<EnemySO> enemySO = new List<EnemySO>();
    [SerializeField] protected GameObject weapon;
    private int randomIndex;
    /// <summary>
    /// Set by ApplyRandomEnemySO. When non-null, UpdateLevel scales from it in preference to
    /// currentEnemySO.
    /// </summary>
    [SerializeField] protected EnemySO randomEnemy;
    /// <summary>
    /// On death, half of this, rounded, is added to the score.
    /// </summary>
    [SerializeField] public float bounty;

    [Header("Follow")]
    [SerializeField] private LayerMask layerPlayer;
    [SerializeField] private LayerMask layerInvulnerable;
    [Range(0, 5)]
    [SerializeField] private float radius;
    protected Transform playerTransform;
    public LayerMask obstacleLayer;
    /// <summary>
    /// Length of the obstacle raycasts used by the chase logic.
    /// </summary>
    public float detectionDistance = 1f;

    [Header("Xp")]
    [SerializeField] protected GameObject dropXp;
    /// <summary>
    /// XP multiplier, raised to 2 by ApplyUpgrade when the double-XP upgrade is owned.
    /// </summary>
    protected int xpExtra = 1;

    [Header("Paticle System")]
    [SerializeField] protected ParticleSystem bloodParticle;
    protected float damageCooldown = 0.5f;
    /// <summary>
    /// Starts at negative infinity so the first particle hit always passes the cooldown check.
    /// </summary>
    protected float lastDamageTime = Mathf.NegativeInfinity;

    [Header("HUD")]
    [SerializeField] protected Image healthBar;
    [SerializeField] private TextMeshProUGUI levelText;

    [Header("References")]
    [SerializeField] protected SpriteRenderer spriteRenderer;
    [SerializeField] protected Material originalMaterial;
    [SerializeField] protected Material whiteFlashMaterial;
    [SerializeField] protected GameObject shatterPiecePrefab;

    [Header("Stats Settings")]
    [SerializeField] protected int pointsPerLevel = 1;
    [SerializeField] protected int nextPoints = 10;
    [SerializeField] private int numberOfPieces = 5;
    [SerializeField] private float explosionForce = 3f;

    private bool canRecoil = true;
    /// <summary>
    /// Seconds Recoil waits after restoring speed before another recoil may start.
    /// </summary>
    private float recoilCooldown = 1f;

    protected bool isParalyzed;
    private float currParalyze;
    private int paralyzeRoll;
    /// <summary>
    /// Paralysis ends once currParalyze, accumulated each unpaused step, exceeds this many seconds.
    /// </summary>
    private float paralyzeTimer = 5f;

    private int bleedingRoll;
    private bool isBleeding;
    /// <summary>
    /// Counts down while bleeding. Each time it drops below zero, one bleed tick deals damage and
    /// it resets to 4.
    /// </summary>
    private float bleedingTimer = 4f;

    /// <summary>
    /// Counts down only while unpaused and is never reset, so chasing can begin only after the
    /// first 1.5 seconds of play.
    /// </summary>
    protected float moveDelay = 1.5f;
    /// <summary>
    /// Speed to restore after paralysis, reverse and player contact, captured in Start after the SO
    /// stats are applied.
    /// </summary>
    protected float initialSpeed;
    private bool isDead;
    protected bool detectPlayer;
    protected Vector3 initalPosition;

    [Header("SO Configurations")]
    [SerializeField] private bool useRandomSO;
    [SerializeField] private List<EnemySOConfig> enemySOConfigs;
    private float timeSinceLastChange = 0f;

    protected EnemySO currentEnemySO;

    protected void Start()
    {
        // Runs first so xpExtra is already set before any death can read it.
        ApplyUpgrade();
        // Time-based selection runs first. If useRandomSO is also set, the random pick below
        // overwrites its stats.
        if (enemySOConfigs != null && enemySOConfigs.Count > 0)
        {
            UpdateEnemySOBasedOnTime();
        }
        if (useRandomSO)
        {
            // Shuffles the pool Count + 1 times before one entry is drawn.
            for (int i = 0; i <= enemySO.Count; i++)
            {
                Shuffle(enemySO);
            }
            ApplyRandomEnemySO();
        }

        isParalyzed = false;
        initialSpeed = speed;
        initalPosition = gameObject.transform.position;
        // Must follow SO selection because UpdateLevel scales the chosen SO's base stats. The next
        // line then refills health for the currentEnemySO branch, which does not.
        UpdateLevel();
        currentHealth = maxHealth;
        playerTransform = PlayerBehaviour.Instance.transform;
        // Kept so FlashWhite can restore the material after the flash.
        originalMaterial = spriteRenderer.material;
    }

    private void FixedUpdate()
    {
        if (!GameManager.Instance.IsPause && !PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused)
        {
            // Inside FixedUpdate, Unity reports Time.deltaTime as the fixed timestep, so these
            // timers advance by the physics step.
            moveDelay -= Time.deltaTime;
            timeSinceLastChange += Time.deltaTime;
            if (detectPlayer)
            {
                if (moveDelay <= 0f)
                {
                    MoveTowardsPlayer();
                }
            }
            else
            {
                // An idle enemy returns straight to its spawn point, with no obstacle avoidance.
                transform.position = Vector3.MoveTowards(transform.position, initalPosition, speed * Time.deltaTime);
            }
            if (isParalyzed)
            {
                Paralyze();
            }
            // Runs after movement, so each step's movement acts on the detection result from the
            // previous step.
            DetectPlayer();
            Bleeding();
            // Runs last so damage from this step's bleed tick is checked immediately.
            Death();
        }

        // Outside the pause check so the health bar and level text stay current while paused.
        UpdateHud();
    }

    public EnemySO GetRandomEnemySO()
    {
        if (enemySO == null || enemySO.Count == 0) return null;

        // The integer Random.Range excludes its upper bound, so the index stays within the list.
        randomIndex = Random.Range(0, enemySO.Count);
        return enemySO[randomIndex];
    }

    private void UpdateEnemySOBasedOnTime()
    {
        float gameTime = GameManager.Instance.GameTimer;

        // The first config whose window [minTime, maxTime) contains the game time wins. The loop
        // breaks even if that config has no enemies, and when no window matches, the stats stay
        // unchanged.
        foreach (var config in enemySOConfigs)
        {
            if (gameTime >= config.minTime && gameTime < config.maxTime)
            {
                if (config.availableEnemies.Count > 0)
                {
                    int randomIndex = Random.Range(0, config.availableEnemies.Count);
                    currentEnemySO = config.availableEnemies[randomIndex];

                    maxHealth = currentEnemySO.health;
                    currentHealth = currentEnemySO.health;
                    attack = currentEnemySO.attack;
                    defense = currentEnemySO.defense;
                    speed = currentEnemySO.speed;
                    bounty = currentEnemySO.bounty;
                    // Needs a ManagerAnimation component on the same object.
                    gameObject.GetComponent<ManagerAnimation>().Animator.runtimeAnimatorController = currentEnemySO.anim;

                    // The weapon is replaced only when the SO provides one. Otherwise the
                    // inspector value stays.
                    if (currentEnemySO.weapon != null)
                    {
                        weapon = currentEnemySO.weapon;
                    }
                }
                break;
            }
        }
    }

    protected void ApplyRandomEnemySO()
    {
        randomEnemy = GetRandomEnemySO();
        if (randomEnemy != null)
        {
            maxHealth = randomEnemy.health;
            currentHealth = randomEnemy.health;
            attack = randomEnemy.attack;
            defense = randomEnemy.defense;
            speed = randomEnemy.speed;
            bounty = randomEnemy.bounty;
            gameObject.GetComponent<ManagerAnimation>().Animator.runtimeAnimatorController = randomEnemy.anim;

            if (randomEnemy.weapon != null)
            {
                weapon = randomEnemy.weapon;
            }
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: from the end backwards, each slot n swaps with a random slot
    /// k in 0..n. For 3 items: n=2 swaps with 0–2, then n=1 swaps with 0–1.
    /// </summary>
    protected void Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Tries the direct line to the player first, then a detour, and if both are blocked backs away
    /// at half speed.
    /// </summary>
    protected void MoveTowardsPlayer()
    {
        if (playerTransform == null) return;

        Vector3 targetDirection = (playerTransform.position - transform.position).normalized;

        if (!IsObstacleInDirection(targetDirection))
        {
            MoveTowards(targetDirection);
        }
        else
        {
            Vector3 newDirection = FindPathAroundObstacle(targetDirection);
            // FindPathAroundObstacle returns the blocked direct direction when every candidate is
            // blocked, so it is checked again here.
            if (!IsObstacleInDirection(newDirection))
            {
                MoveTowards(newDirection);
            }
            else
            {
                Vector3 escapeDirection = -targetDirection;
                MoveTowards(escapeDirection * 0.5f);
            }
        }
    }

    protected Vector3 FindPathAroundObstacle(Vector3 targetDirection)
    {
        // Candidates are ordered by deviation from the target: straight, ±30°, ±60°, rotated about
        // Z for 2D. The first one with a clear ray wins.
        Vector3[] potentialDirections = new Vector3[]
        {
            targetDirection,
            Quaternion.Euler(0, 0, 30) * targetDirection,
            Quaternion.Euler(0, 0, -30) * targetDirection,
            Quaternion.Euler(0, 0, 60) * targetDirection,
            Quaternion.Euler(0, 0, -60) * targetDirection
        };

        foreach (Vector3 direction in potentialDirections)
        {
            if (!IsObstacleInDirection(direction))
            {
                return direction;
            }
        }

        return targetDirection;
    }

    protected bool IsObstacleInDirection(Vector3 direction)
    {
        // Casts from the enemy's pivot for detectionDistance and hits only obstacleLayer
        // colliders.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, detectionDistance, obstacleLayer);
        return hit.collider != null;
    }

    protected void MoveTowards(Vector3 direction)
    {
        // Moves the transform directly. A negative speed, set by recoil or Reverse, moves it the
        // other way, and zero speed, set by paralysis or player contact, holds it in place.
        transform.position += direction * speed * Time.deltaTime;
    }

    protected virtual void Death()
    {
        // Destroy takes effect at the end of the frame, so the isDead flag stops a second call
        // from repeating the death effects and rewards.
        if (isDead || currentHealth > 0) return;
        isDead = true;
        HandleDeathEffects();
        Destroy(gameObject);
    }

    protected virtual void HandleDeathEffects()
    {
        for (int i = 0; i < numberOfPieces; i++)
        {
            GameObject shatterPiece = Instantiate(shatterPiecePrefab, transform.position, Quaternion.identity);
            Rigidbody2D rb = shatterPiece.GetComponent<Rigidbody2D>();

            Vector2 randomDirection = Random.insideUnitCircle.normalized;
            rb.AddForce(randomDirection * explosionForce, ForceMode2D.Impulse);

            // Each shard removes itself 0.3 s after spawning.
            Destroy(shatterPiece, 0.3f);
        }

        GameObject lootGameObject = Instantiate(dropXp, gameObject.transform.position, Quaternion.identity);
        // Example: level 3 gives base 24, doubled to 48 with the upgrade, then scaled by 0.9–1.1
        // and rounded to 43–53 XP.
        int baseXp = level * 8;
        float randomFactor = Random.Range(0.9f, 1.1f);
        lootGameObject.GetComponent<Xp>().XpGain = Mathf.RoundToInt(baseXp * xpExtra * randomFactor);

        // For example, a bounty of 15 gives 7.5, which Mathf.RoundToInt rounds to 8.
        ScoreManager.Instance.AddPoints(Mathf.RoundToInt(bounty / 2));
        ScoreManager.Instance.AddKill();
    }

    public void ApplyUpgrade()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the upgrade stays off until saved.
        if (PlayerPrefs.GetInt("Upgrade_DoubleXpUpgrade") > 0)
        {
            xpExtra = 2;
        }
    }

    public float GetCurrentHealth()
    {
        return currentHealth;
    }

    public void SetLevel(int nextLevel)
    {
        level = nextLevel;
    }

    protected virtual void UpdateLevel()
    {
        int playerLevel = PlayerBehaviour.Instance.GetLevel();
        // The integer Random.Range excludes the max, so player level 1 gives 1 or 2, and player
        // level 5 gives 4, 5 or 6.
        if (playerLevel == 1)
        {
            SetLevel(Random.Range(playerLevel, playerLevel + 2));
        }
        else
        {
            SetLevel(Random.Range(playerLevel - 1, playerLevel + 2));
        }
        // Variação aleatória suave
        float randomFactor = 0.05f; // Variação de 5%
        // Example at level 4: attack ×1.4, health ×2.2, defense ×1.8, each ±0.05, so a base health
        // of 50 becomes about 108–112.
        float attackMultiplier = 1f + (level * 0.1f) + Random.Range(-randomFactor, randomFactor);
        float healthMultiplier = 1f + (level * 0.3f) + Random.Range(-randomFactor, randomFactor);
        float defenseMultiplier = 1f + (level * 0.2f) + Random.Range(-randomFactor, randomFactor);

        // With neither SO set, only the level changes and the inspector stats stay.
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
        }
    }

    protected void DetectPlayer()
    {
        // Checks both the normal and the invulnerable player layers, so the player stays detected
        // while invulnerable.
        if (Physics2D.OverlapCircle(transform.position, radius, layerPlayer | layerInvulnerable) != null)
        {
            detectPlayer = true;
        }
        else
        {
            detectPlayer = false;
        }
    }

    public void Pulled(GameObject destination)
    {
        // Adds a fixed 0.5 units to each call's step, so the pull moves the enemy even at zero
        // speed. MoveTowards never passes the destination.
        transform.position = Vector3.MoveTowards(transform.position, destination.transform.position, speed * Time.deltaTime + .5f);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    protected void UpdateHud()
    {
        // For example, 30 of 120 health fills a quarter of the bar.
        healthBar.fillAmount = currentHealth / maxHealth;
        levelText.text = "Lv : " + level.ToString();
    }

    /// <summary>
    /// Shows currentDamage, so every caller sets it before calling.
    /// </summary>
    protected void DamagePopUp()
    {
        GameObject damagePopInst = Instantiate(HudManager.Instance.damegePopUp, gameObject.transform.position, Quaternion.identity);
        damagePopInst.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.5f, 0.5f), 1f), ForceMode2D.Impulse);
        damagePopInst.GetComponentInChildren<TextMeshProUGUI>().text = currentDamage.ToString();
        Destroy(damagePopInst, 0.6f);
    }

    protected void DamagePopUpCritical()
    {
        GameObject damagePopInst = Instantiate(HudManager.Instance.damegePopUp, gameObject.transform.position, Quaternion.identity);
        // Critical hits use red text. The rest matches DamagePopUp.
        damagePopInst.GetComponentInChildren<TextMeshProUGUI>().color = Color.red;
        damagePopInst.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.5f, 0.5f), 1f), ForceMode2D.Impulse);
        damagePopInst.GetComponentInChildren<TextMeshProUGUI>().text = currentDamage.ToString();
        Destroy(damagePopInst, 0.6f);
    }

    public void Reverse()
    {
        StartCoroutine(ReverseCoroutine());
    }

    IEnumerator ReverseCoroutine()
    {
        // After 3 seconds the start speed is back, whatever paralysis, recoil or contact set
        // meanwhile.
        speed *= -1f;
        yield return new WaitForSeconds(3f);
        speed = initialSpeed;
    }

    public void Paralyze()
    {
        // Called every unpaused step while isParalyzed is true. It pins speed to zero and counts
        // time until more than paralyzeTimer has passed.
        isParalyzed = true;
        speed = 0;
        currParalyze += Time.deltaTime;
        // Bleeding runs after this in the same step and sets red, so a bleeding, paralyzed enemy
        // shows red.
        gameObject.GetComponent<SpriteRenderer>().color = Color.yellow;
        if (currParalyze > paralyzeTimer)
        {
            gameObject.GetComponent<SpriteRenderer>().color = Color.white;
            speed = initialSpeed;
            isParalyzed = false;
            currParalyze = 0f;
        }
    }

    protected void Bleeding()
    {
        if (isBleeding)
        {
            gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            bleedingTimer -= Time.deltaTime;
            if (bleedingTimer < 0)
            {
                bloodParticle.Play();
                // Each tick removes 10% of max health, for example 12 from 120.
                currentDamage = maxHealth * 0.1f;
                currentHealth -= currentDamage;
                DamagePopUp();
                bleedingTimer = 4f;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Bullet"))
        {
            // Damage is player attack minus defense, multiplied by the critical roll, which picks
            // the red popup at 2 or more. Example: attack 20, defense 8, roll 2 gives 24.
            currentDamage = PlayerBehaviour.Instance.GetAttack() - defense;
            int criticalRoll = PlayerBehaviour.Instance.GetComponent<UpgradeController>().AttackCritical();

            currentDamage *= criticalRoll;

            // Zero or negative damage skips the hit effects and health loss, but a popup is still
            // shown below.
            if (currentDamage > 0)
            {
                PlaySoundHit();
                StartCoroutine(FlashWhite());
                if (canRecoil)
                {
                    StartCoroutine(Recoil());
                }
                bloodParticle.Play();
                // Only real bullets heal the player and roll for status effects. A roll of 1 turns
                // paralysis or bleeding on.
                if (collision.GetComponent<BulletProperties>().isRealBullet)
                {
                    PlayerBehaviour.Instance.GetComponent<UpgradeController>().ApplyVampirsmBullet(currentDamage);
                    paralyzeRoll = PlayerBehaviour.Instance.GetComponent<UpgradeController>().GetParalyze();
                    if (paralyzeRoll == 1) isParalyzed = true;
                    bleedingRoll = PlayerBehaviour.Instance.GetComponent<UpgradeController>().GetBleeding();
                    if (bleedingRoll == 1) isBleeding = true;
                }
                currentHealth -= currentDamage;
            }

            if (criticalRoll >= 2)
            {
                DamagePopUpCritical();
            }
            else
            {
                DamagePopUp();
            }
        }
    }

    IEnumerator FlashWhite()
    {
        spriteRenderer.material = whiteFlashMaterial;
        yield return new WaitForSeconds(.35f);
        spriteRenderer.material = originalMaterial;
    }

    IEnumerator Recoil()
    {
        canRecoil = false;
        // Restoring this stored value after 0.1 s overwrites any other speed change made during
        // the recoil.
        float originalSpeed = speed;

        // Pushes the enemy backward at 70% of its speed.
        speed = -originalSpeed * 0.7f;
        yield return new WaitForSeconds(0.1f);
        speed = originalSpeed;

        yield return new WaitForSeconds(recoilCooldown);
        canRecoil = true;
    }

    public void SetDamege(float damege)
    {
        currentDamage = damege;
        // Damage below 1 leaves health untouched and shows 1 in the popup.
        if (currentDamage >= 1)
        {
            bloodParticle.Play();
            PlayerBehaviour.Instance.GetComponent<UpgradeController>().ApplyVampirsmBullet(currentDamage);
            currentHealth -= currentDamage;
        }
        else
        {
            currentDamage = 1;
        }
        DamagePopUp();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The hit is decided by the Player layer, while stopping on contact is decided by the
        // Player tag.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            PlayerBehaviour.Instance.GetHit(attack);
        }
        if (collision.gameObject.tag == "Player")
        {
            // Holds the enemy still while it touches the player. OnCollisionExit2D restores
            // initialSpeed.
            speed = 0;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            speed = 0;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            speed = initialSpeed;
        }
    }

    private void OnParticleCollision(GameObject other)
    {
        // Particle hits are throttled to one per damageCooldown (0.5 s).
        if (other.CompareTag("Bullet") && Time.time >= lastDamageTime + damageCooldown)
        {
            lastDamageTime = Time.time;
            currentDamage = Mathf.RoundToInt(PlayerBehaviour.Instance.GetAttack() - defense);
            // Values of 1 or less remove exactly 1 health.
            if (currentDamage > 1)
            {
                currentHealth -= currentDamage;
                bloodParticle.Play();
            }
            else
            {
                currentHealth -= 1;
            }
            PlaySoundHit();
            DamagePopUp();
        }
    }

    /// <summary>
    /// Time window that limits which enemy SOs may be picked, checked in list order by
    /// UpdateEnemySOBasedOnTime.
    /// </summary>
    [System.Serializable]
    public class EnemySOConfig
    {
        /// <summary>
        /// Lower bound is inclusive and upper bound exclusive, both compared against
        /// GameManager.GameTimer.
        /// </summary>
        public float minTime;
        public float maxTime;
        public List<EnemySO> availableEnemies;
    }
}
