/*
 * Drives an enemy that, on Start, picks one EnemySO at random from the inherited list and copies
 * its stats, animator and weapon. Each physics step, while neither the game nor the player's time
 * is paused, it chases the player or returns home and runs status and death checks.
 * ApplyEnemyTypeLogic then dispatches on the chosen EnemyType: Witch, Boomer and Tank run timers
 * every step, and the other types start a coroutine or change stats once. Death triggers the
 * Boomer explosion and clears the Witch's poison tint before the shared death effects and
 * destruction. Contact with the player deals attack damage and halts movement until contact ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpecialBehaviour : EnemyBehaviour
{
    /// <summary>
    /// Guards PlaySoundDie so the explosion path plays it at most once per enemy.
    /// </summary>
    private bool canAudioDie = true;
    /// <summary>
    /// Latch for the once-only types, set on the first ApplyEnemyTypeLogic call.
    /// </summary>
    private bool isTypeApplied;

    [SerializeField] private bool isRushing = false;
    [Header("Tank")]
    [SerializeField] private float rushCooldown = 5f;
    [SerializeField] private float lowSpeed;
    /// <summary>
    /// Seconds since the last rush started, compared with rushCooldown in TankBehaviour.
    /// </summary>
    [SerializeField] private float rushTimer;

    [Header("Boomer")]
    [SerializeField] private float explosionRadius = 3f;
    [SerializeField] private float timerLife = 20f;
    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private float explosionDamage;

    [Header("Witch")]
    [SerializeField] private float poisonRadius = 0.7f;
    [SerializeField] private float poisonDuration = 1.5f;
    [SerializeField] private float poisonTickInterval = 1f;
    [SerializeField] private GameObject poisonSpellPrefab;
    [SerializeField] private float spellSpeed = 0.5f;
    [SerializeField] private float maxSpellDuration = 4f;
    [SerializeField] private float poisonSpellCooldown = 5f;
    /// <summary>
    /// Seconds accumulated toward the next spell, reset to 0 after each launch.
    /// </summary>
    [SerializeField] private float poisonSpellTimer = 0f;
    /// <summary>
    /// True while a poison coroutine is ticking, so Death knows to reset the player's tint.
    /// </summary>
    [SerializeField] private bool poisonActive = false;


    private void Start()
    {
        ApplyUpgrade();
        if (enemySO != null)
        {
            // Shuffles the list Count + 1 times before picking. For example, 3 assets give 4
            // shuffle passes.
            for (int i = 0; i <= enemySO.Count; i++)
            {
                Shuffle(enemySO);
            }

            randomEnemy = GetRandomEnemySO();

            // Copies the chosen asset's stats over the inspector values.
            maxHealth = randomEnemy.health;
            currentHealth = randomEnemy.health;
            attack = randomEnemy.attack;
            defense = randomEnemy.defense;
            speed = randomEnemy.speed;
            gameObject.GetComponent<ManagerAnimation>().Animator.runtimeAnimatorController = randomEnemy.anim;
            if (randomEnemy.weapon != null)
            {

                weapon = randomEnemy.weapon;
            }

        }
        isParalyzed = false;

        // Captured after the asset's speed is copied, so the end of a rush and the end of a
        // collision restore the asset's speed, not the inspector value.
        initialSpeed = speed;
        UpdateLevel();
        playerTransform = PlayerBehaviour.Instance.transform;

        originalMaterial = spriteRenderer.material;
        // 40% of the starting speed; for example, 2 becomes 0.8.
        lowSpeed = speed * 0.4f;



    }

    /// <summary>
    /// Runs every physics step: Witch, Boomer and Tank act as per-tick updates, the other types act
    /// once per enemy.
    /// </summary>
    private void ApplyEnemyTypeLogic(EnemyType enemyType)
    {
        // Once-only types return here after their first call, so their coroutine starts a single
        // time and their stat change is not compounded every step.
        if (isTypeApplied && enemyType != EnemyType.Witch && enemyType != EnemyType.Boomer && enemyType != EnemyType.Tank) return;
        isTypeApplied = true;
        switch (enemyType)
        {
            case EnemyType.Witch:
                WitchBehaviour();
                break;
            case EnemyType.Banjo:
                StartCoroutine(BanjoBehaviour());
                break;
            case EnemyType.Miner:
                StartCoroutine(MinerBehaviour());
                break;
            case EnemyType.Saloon:
                StartCoroutine(SaloonBehaviour());
                break;
            case EnemyType.Mini:
                MiniBehaviour();
                break;
            case EnemyType.Mailman:
                StartCoroutine(MailmanBehaviour());
                break;
            case EnemyType.Boomer:
                BoomerBehaviour();
                break;
            case EnemyType.OneArm:
                OneArmBehaviour();
                break;
            case EnemyType.Tank:
                TankBehaviour();
                break;
        }
    }

    private void FixedUpdate()
    {
        {
            // Everything below is frozen while the game is paused or the player's time pause is
            // active; only the HUD keeps updating.
            if (!GameManager.Instance.IsPause && !PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused)
            {
                if (detectPlayer)
                {

                    MoveTowardsPlayer();

                }
                else
                {

                    // With no player detected, the enemy walks back to its starting position.
                    transform.position = Vector3.MoveTowards(transform.position, initalPosition, speed * Time.deltaTime);

                }
                if (isParalyzed)
                {
                    Paralyze();
                }

                DetectPlayer();
                Bleeding();
                Death();
                FlipSprite();
                // Type logic runs only when an asset was picked in Start.
                if (randomEnemy != null)
                    ApplyEnemyTypeLogic(randomEnemy.enemyType);

            }
            UpdateHud();

        }

    }

    private void FlipSprite()
    {
        Vector3 direction = PlayerBehaviour.Instance.transform.position - transform.position;

        // Faces left when the player is to the left. Mathf.Sign returns 1 for 0, so a player
        // straight above or below does not flip the sprite.
        gameObject.GetComponent<SpriteRenderer>().flipX = Mathf.Sign(direction.x) < 0f;
    }

    private void WitchBehaviour()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so with the default 5 s cooldown a
        // spell is launched every 5 seconds of unpaused play.
        poisonSpellTimer += Time.deltaTime;
        if (poisonSpellTimer >= poisonSpellCooldown)
        {
            LaunchPoisonSpell();
            poisonSpellTimer = 0f;
        }
    }

    private void LaunchPoisonSpell()
    {
        // Aimed at the player's position at launch time; the spell keeps that straight line at
        // spellSpeed units per second.
        Vector3 direction = (PlayerBehaviour.Instance.transform.position - transform.position).normalized;
        GameObject poisonSpell = Instantiate(poisonSpellPrefab, transform.position, Quaternion.identity);
        poisonSpell.GetComponent<Rigidbody2D>().velocity = direction * spellSpeed;
        poisonSpell.GetComponent<EnemyProjectile>().SetCaster(this);
        // Removed even if the witch dies before her coroutine opens the area.
        Destroy(poisonSpell, maxSpellDuration + poisonDuration);
        StartCoroutine(ActivatePoisonArea(poisonSpell));
    }

    IEnumerator ActivatePoisonArea(GameObject poisonSpell)
    {
        float elapsedTime = 0f;
        bool areaActivated = false;

        // Polls each frame until maxSpellDuration passes or the spell is destroyed. Coming within
        // half of poisonRadius (0.35 with the defaults) opens the area early.
        while (elapsedTime < maxSpellDuration && poisonSpell != null)
        {
            elapsedTime += Time.deltaTime;

            if (!areaActivated && Vector3.Distance(poisonSpell.transform.position, PlayerBehaviour.Instance.transform.position) <= poisonRadius / 2)
            {
                ActivatePoisonEffect(poisonSpell.transform.position, poisonSpell);
                areaActivated = true;

            }

            yield return null;
        }
        // If the spell never got close, the area opens wherever the spell is when time runs out.
        if (!areaActivated && poisonSpell != null)
        {

            ActivatePoisonEffect(poisonSpell.transform.position, poisonSpell);
        }
    }

    /// <summary>
    /// Can run both from the projectile's trigger and from the coroutine above; a spell whose area
    /// is already open is left as it is.
    /// </summary>
    public void ActivatePoisonEffect(Vector3 position, GameObject poisonSpell)
    {
        if (poisonSpell.GetComponent<ManagerAnimation>().Animator.GetBool("area")) return;

        // Stops the spell, switches it to its area animation and pins it in place before looking
        // for the player.
        poisonSpell.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        poisonSpell.GetComponent<ManagerAnimation>().SetBool("area", true);
        poisonSpell.transform.position = position;

        // Damage uses the full poisonRadius, twice the distance that triggers early opening.
        Collider2D[] affectedPlayers = Physics2D.OverlapCircleAll(position, poisonRadius);
        foreach (Collider2D col in affectedPlayers)
        {
            if (col.CompareTag("Player"))
            {
               
                StartCoroutine(ApplyPoisonEffect(col.gameObject));
            }
        }
        Destroy(poisonSpell, poisonDuration);

    }

    private IEnumerator ApplyPoisonEffect(GameObject player)
    {
        float elapsedTime = 0f;
        // The player stays tinted green until the last tick has finished.
        player.GetComponent<SpriteRenderer>().color = Color.green;

        // With the defaults (1.5 s duration, 1 s ticks), hits land at elapsed 0 and 1, so there
        // are two hits of CeilToInt(attack / 2). For example, attack 5 gives 3 per hit.
        while (elapsedTime < poisonDuration)
        {
            poisonActive = true;
            player.GetComponent<PlayerBehaviour>().GetHit(Mathf.CeilToInt(attack / 2));
            elapsedTime += poisonTickInterval;
            yield return new WaitForSeconds(poisonTickInterval);
        }
        poisonActive = false;
        player.GetComponent<SpriteRenderer>().color = Color.white;
    }

    private IEnumerator BanjoBehaviour()
    {
        while (true)
        {
            // Repeats every 10 seconds for as long as the coroutine runs; BuffNearbyZombies only
            // writes a log line.
            yield return new WaitForSeconds(10f);
            BuffNearbyZombies();
        }
    }

    private void BuffNearbyZombies()
    {
        Debug.Log("Old man with banjo is buffing nearby zombies.");
    }


    private IEnumerator MinerBehaviour()
    {
        while (true)
        {
            // Every 8 seconds, PlaceMines writes a log line.
            yield return new WaitForSeconds(8f);
            PlaceMines();
        }
    }

    private void PlaceMines()
    {
        Debug.Log("Miner is placing mines.");
    }

    private IEnumerator SaloonBehaviour()
    {
        while (true)
        {
            // Every 6 seconds, HypnotizePlayer writes a log line.
            yield return new WaitForSeconds(6f);
            HypnotizePlayer();
        }
    }

    private void HypnotizePlayer()
    {
        Debug.Log("Dancer is hypnotizing the player.");
    }


    private void MiniBehaviour()
    {
        // Runs once thanks to the latch: it halves the size and raises speed by half, for example
        // from 2 to 3.
        transform.localScale *= 0.5f;
        speed *= 1.5f;
    }


    private IEnumerator MailmanBehaviour()
    {
        while (true)
        {
            // Every 7 seconds, ThrowLetters writes a log line.
            yield return new WaitForSeconds(7f);
            ThrowLetters();
        }
    }

    private void ThrowLetters()
    {
        Debug.Log("Postman is throwing letters.");
    }

    private void BoomerBehaviour()
    {
        // Explosion damage is twice attack. Once timerLife runs out, health is set to 0 so Death
        // explodes it on the next step.
        explosionDamage = attack * 2;
        timerLife -= Time.deltaTime;
        if (timerLife < 0)
        {
            currentHealth = 0;
        }
    }

    private void Explode()
    {

        // Damages the player and every other EnemyBehaviour inside explosionRadius (3 by default).
        // The explosion visual is removed after half a second.
        GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity);

        Collider2D[] affectedEnemies = Physics2D.OverlapCircleAll(transform.position, explosionRadius);
        foreach (Collider2D col in affectedEnemies)
        {
            if (col.gameObject.CompareTag("Player"))
            {
                PlayerBehaviour.Instance.GetHit(explosionDamage);
            }
            EnemyBehaviour enemy = col.GetComponent<EnemyBehaviour>();
            if (enemy != null && enemy != this)
            {
                enemy.SetDamege(explosionDamage);
            }
        }
        Destroy(explosion, 0.5f);
    }

    private void OneArmBehaviour()
    {
        // Doubled once, so attack 4 becomes 8.
        attack *= 2;
    }

    private void TankBehaviour()
    {
        // rushTimer resets at each rush and keeps counting during it, so with the defaults a rush
        // starts every 5 seconds and lasts 2.
        rushTimer += Time.deltaTime;
        if (rushTimer >= rushCooldown && !isRushing)
        {
            rushTimer = 0f;
            isRushing = true;
            RushTowardsTarget();
        }
    }

    private void RushTowardsTarget()
    {
        // Four times the starting speed, so 1.5 becomes 6 until RushingOff restores it.
        speed = initialSpeed * 4;
        StartCoroutine(RushingOff(2));
    }

    private IEnumerator RushingOff(int delay)
    {

        yield return new WaitForSeconds(delay);
        speed = initialSpeed;
        isRushing = false;
    }

    private void PlayAudioExplosion()
    {
        if (canAudioDie)
        {
            PlaySoundDie();
            canAudioDie = false;
        }

    }
    protected override void Death()
    {
        // Death is called every physics step from FixedUpdate but acts only once health is at or
        // below zero.
        if (currentHealth <= 0)
        {
            if (randomEnemy.enemyType == EnemyType.Boomer)
            {
                PlayAudioExplosion();
                Explode();
            }
            if (randomEnemy.enemyType == EnemyType.Witch && poisonActive)
            {
                // Clears the green tint left by an unfinished poison coroutine, which stops when
                // this object is destroyed.
                poisonActive = false;
                PlayerBehaviour.Instance.GetComponent<SpriteRenderer>().color = Color.white;
            }
            HandleDeathEffects();
        Destroy(gameObject);
        }
    }


    protected override void HandleDeathEffects()
    {
        // Twelve fragments are flung in random directions, each removed after 0.3 s.
        for (int i = 0; i < 12; i++)
        {
            GameObject piece = Instantiate(shatterPiecePrefab, transform.position, Quaternion.identity);
            Rigidbody2D rb = piece.GetComponent<Rigidbody2D>();
            Vector2 randomDirection = Random.insideUnitCircle.normalized;
            rb.AddForce(randomDirection * 0.8f, ForceMode2D.Impulse);
            Destroy(piece, 0.3f);
        }
        GameObject xp = Instantiate(dropXp, gameObject.transform.position, Quaternion.identity);
        // XP is level × 9 × xpExtra × a factor from 0.9 to 1.1, rounded. For example, level 3 with
        // xpExtra 1 and factor 1.05 gives 28.35, dropped as 28.
        int baseXp = level * 9;
        float randomFactor = Random.Range(0.9f, 1.1f);
        xp.GetComponent<Xp>().XpGain = Mathf.RoundToInt(baseXp * xpExtra * randomFactor);
        // Awards half the bounty as points, so 30 gives 15.
        ScoreManager.Instance.AddPoints(Mathf.RoundToInt(bounty / 2));
        ScoreManager.Instance.AddKill();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Contact hits the player once on entry. Speed stays 0 while touching and returns to
        // initialSpeed when contact ends.
        if (collision.gameObject.tag == "Player")
        {
            PlayerBehaviour.Instance.GetHit(attack);
            speed = 0f;

        }

    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            speed = 0f;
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
        // damageCooldown limits particle hits to one per window.
        if (other.CompareTag("Bullet") && Time.time >= lastDamageTime + damageCooldown)
        {
            lastDamageTime = Time.time;
            currentDamage = Mathf.RoundToInt(PlayerBehaviour.Instance.GetAttack() - defense);
            // Each hit removes at least 1 health. Attack 6 against defense 2 removes 4 and shows
            // blood, while attack 3 against defense 5 gives -2 and removes 1 without blood.
            if (currentDamage > 1)
            {
                currentHealth -= currentDamage;
                bloodParticle.Play();
            }
            else
            {
                currentHealth--;
            }
            PlaySoundHit();
            DamagePopUp();
        }
    }

}
