using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Companion that follows a player stand point and, on each unpaused frame, fires the abilities its
/// type has unlocked up to currentTier.
/// </summary>
public class StandBehaviour : MonoBehaviour
{
    public enum StandType
    {
        PhoenixRiffs,
        ShadowWhisper,
        ThunderRose,
        DragonZeppelin,
        QueenClock
    }

    [Header("Stats")]
    [SerializeField] private StandSO standSO;
    /// <summary>
    /// Set from StandSO in InitializeStand and selects the ability set used by
    /// HandleStandAbilities.
    /// </summary>
    private StandType stand_Type;

    // Tier do Stand atual
    private int currentTier = 1;
    // Tier maximo atingivel no Stand
    private int cardTier = 1;

    // Delays dos ataques dos Stands
    private float currDelay;
    /// <summary>
    /// currDelayTwo and currDelayUltimate are shared by several abilities. Within one stand type,
    /// each timer is used by at most one ability. Otherwise the abilities would reset each other's
    /// timer.
    /// </summary>
    private float currDelayTwo;
    private float currDelayUltimate;

    [Header("References")]
    [SerializeField] private SpriteRenderer sprite;

    [Header("Settings")]
    [SerializeField] private Vector3 mousePosition;
    [SerializeField] private Vector3 targetMousePosition;

    // Projetil utilizado por cada Stand magico
    [SerializeField] private List<GameObject> magicProjectile = new List<GameObject>();
    // Delay para cada ataque dos stands magicos
    [SerializeField] private List<float> delay = new List<float>();

    [Header("Shiny System")]
    [SerializeField] private AudioClip clipShiny;
    [SerializeField] private ParticleSystem particleShiny;
    private int shinyChance;

    [Header("Follow Player")]
    [SerializeField] private Transform point;
    [SerializeField] private float minDistance = 0.1f;
    [SerializeField] private float speed;

    [Header("Phoneix Riffs")]
    [SerializeField] private float regenerationTimer;
    [SerializeField] private float currRegenerationTimer;
    [SerializeField] private float fireWallSpeed = 40;
    [SerializeField] private float fireTrailSpacing;
    private int numFireTrails = 10;
    private Vector3 directionWall;

    [Header("Shadow Whisper")]
    [SerializeField] private bool isShadowMode;
    [SerializeField] private bool isBlackHole;

    [Header("Thuder Rose")]
    [SerializeField] private bool canAxel = true;

    [Header("Dragon Zeppelin")]
    private int numDragonBreath = 6;
    private bool canBreath = true;
    private int numDragonRoar = 3;
    private bool canRoar = true;
    private bool isDragonMode;

    [Header("Queen Clock")]
    [SerializeField] private ParticleSystem timePausedParticle;

    private bool isPaused;

    public StandType standType { get => stand_Type; set => stand_Type = value; }
    public int CardTier { get => cardTier; set => cardTier = value; }
    public StandSO StandSO { get => standSO; set => standSO = value; }

    /// <summary>
    /// The delay and projectile entries are appended after any entries already set in the
    /// inspector. The fixed indexes read by the abilities count from the start of the combined
    /// list.
    /// </summary>
    private void InitializeStand()
    {        
        standType = StandSO.standType;

        for (int i = 0; i < StandSO.delays.Count; i++)
        {
            delay.Add(StandSO.delays[i]);
        }

        for (int i = 0; i < StandSO.magicProjectiles.Count; i++)
        {
            magicProjectile.Add(StandSO.magicProjectiles[i]);
        }

        // ------------ SHINY STAND ----------- //
        shinyChance = Random.Range(0, 10);

        // Random.Range with ints excludes the upper bound, so shinyChance is 0 to 9. Only 7, 8 and
        // 9 pass, a 3 in 10 chance.
        if (shinyChance > 6)
        {
            GetComponent<ManagerAnimation>().Animator.runtimeAnimatorController = StandSO.controllerShiny;
            ManagerSound.Instance.PlayAudioSFX(clipShiny);
            particleShiny.Play();
        } 
        else
        {
            GetComponent<ManagerAnimation>().Animator.runtimeAnimatorController = StandSO.controller;
        }
    }

    void Start()
    {
        // StandCont is used as a 1-based slot number. Outside 1 to standPoint.Count, the point set
        // in the inspector is kept.
        if(ManagerCards.Instance.StandCont > 0 && ManagerCards.Instance.StandCont <= PlayerBehaviour.Instance.standPoint.Count)
        {
            point = PlayerBehaviour.Instance.standPoint[ManagerCards.Instance.StandCont - 1];
        }
        InitializeStand();
    }

    void Update()
    {
        if (GameManager.Instance != null)
        {
            // Without a GameManager, isPaused keeps its last value.
            isPaused = GameManager.Instance.IsPause;
        }

        if(!isPaused)
        {
            // --------------- AUX TO MOUSE WORLD POSITION -------------- //
            mousePosition = Input.mousePosition;
            targetMousePosition = Camera.main.ScreenToWorldPoint(mousePosition);

            // Worked example: a player speed of 5.25 gives 0.25. At 0.25 or below the result is
            // zero or negative, and Lerp clamps t to 0, so the stand does not move.
            speed = (PlayerBehaviour.Instance.GetSpeed()-0.25f) * 0.05f;

            // Abilities run before the tier rises, so a tier gained this frame takes effect on the
            // next frame.
            HandleStandAbilities();

            UpgradeStand();

            // ------------------ FLIP SPRITE ----------------- //
            if (PlayerBehaviour.Instance.direction.x > 0)
            {
                sprite.flipX = false;
            }
            // When direction.x is exactly 0, neither branch runs and the last facing is kept.
            if (PlayerBehaviour.Instance.direction.x < 0)
            {
                sprite.flipX = true;
            }

            if (GameManager.Instance == null || !GameManager.Instance.IsPause)
            {
                FollowPlayer();
            }
        }
    }

    #region STANDS ABILIES

    /// <summary>
    /// Tiers are cumulative: each tier keeps every lower-tier ability and adds one more. Queen
    /// Clock has abilities only up to tier 2.
    /// </summary>
    void HandleStandAbilities()
    {
        switch (standType)
        {
            case StandType.PhoenixRiffs:
                HandlePhoenixRiffsAbilities();
                break;
            case StandType.ShadowWhisper:
                HandleShadowWhisperAbilities();
                break;
            case StandType.ThunderRose:
                HandleThunderRoseAbilities();
                break;
            case StandType.DragonZeppelin:
                HandleDragonZeppelinAbilities();
                break;
            case StandType.QueenClock:
                HandleQueenClockAbilities();
                break;
            default:
                break;
        }
    }

    // Phoenix Riffs Abilities
    void HandlePhoenixRiffsAbilities()
    {
        // Projetil basico
        if (currentTier >= 1)
        {
            ThrowAttack();
        }

        // Regeneration
        if (currentTier >= 2)
        {
            Regeneration();
        }

        // FireWall
        if (currentTier >= 3)
        {
            CreateFireWall();
        }

        // Ataque final
        if (currentTier >= 4)
        {
            // Example: 8 projectiles of prefab index 1, spaced 45 degrees apart.
            PhoenixExplosion(8, 1);
        }
    }

    // Shadow Whisper Abilities
    void HandleShadowWhisperAbilities()
    {
        // 1st Ult
        if (currentTier >= 1)
        {
            ThrowAttack();
        }

        // 2ND Ult
        if (currentTier >= 2)
        {
            ShadowSmoke();
        }

        // 3RD Ult
        if (currentTier >= 3 && !isShadowMode)
        {
            StartCoroutine(ShadowModeOn());
        }

        // Ult
        if (currentTier >= 4 && !isBlackHole)
        {
            StartCoroutine(ThrowBlackHole());
            // The coroutine runs up to its first wait before this line, so one black hole spawns
            // per 10-second cycle.
            isBlackHole = true;
        }
    }

    // Thunder Rose Abilities
    void HandleThunderRoseAbilities()
    {
        // 1ST Ult
        if (currentTier >= 1)
        {
            ThrowAttack();
        }

        // 2ND Ult
        if (currentTier >= 2)
        {
            ShockWave(6);
        }

        // 3RD ULT
        if(currentTier >= 3 && canAxel)
        {
            // Cleared before the coroutine starts, so later frames cannot queue a second axel
            // while the 35-second cycle runs.
            canAxel = false;
            StartCoroutine(ThrowAxel());
        }

        // Ult
        if (currentTier >= 4)
        {
            AxelExplosion(6);
        }
    }

    // Dragon Zeppelin Abilities
    void HandleDragonZeppelinAbilities()
    {
        // 1ST Ult
        if (currentTier >= 1 && canBreath)
        {
            // Re-armed only after the burst and delay[0] have passed.
            canBreath = false;
            StartCoroutine(DragonBreath());
        }

        // 2ND Ult
        if (currentTier >= 2)
        {
            DragonExplosion(8);
        }

        // 3RD Ult
        if (currentTier >= 3 && !isDragonMode)
        {
            StartCoroutine(DragonModeOn());
        }

        // Ult
        if (currentTier >= 4 && canRoar)
        {
            canRoar = false;
            StartCoroutine(DragonRoar());
        }
    }

    // Queen Clock Abilities
    void HandleQueenClockAbilities()
    {
        // 1ST Ult
        if (currentTier >= 1)
        {
            ThrowAttack();
        }

        // 2ND Ult
        if (currentTier >= 2)
        {
            TimePaused();
        }
    }

    #endregion

    #region STANDS METHODS

    void FollowPlayer()
    {
        // 1st - Calculando a distância e verifica se precisa mover
        if (Vector2.Distance(transform.position, point.position) > minDistance )
        {
            // Vector2.Lerp clamps t to 0 to 1. The stand covers speed × deltaTime of the remaining
            // gap each frame. This eases it in, and within minDistance it stops moving.
            transform.position = Vector2.Lerp(transform.position, point.position, speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Fires prefab 0 once every delay[0] seconds and is reset on each shot. It is parented to the
    /// stand, so the projectile starts at the stand's position.
    /// </summary>
    void ThrowAttack()
    {
        currDelay += Time.deltaTime;
        if (currDelay >= delay[0])
        {
            Instantiate(magicProjectile[0], transform);
            currDelay = 0;
        }
    }

    void Explosion(int magicCont, int index)
    {
        currDelayUltimate += Time.deltaTime;
        if (currDelayUltimate >= delay[1])
        {
            for (int i = 0; i < magicCont; i++)
            {
                // Cálculo do ângulo para espalhar os projéteis em 360 graus
                float angle = i * 360f / magicCont;
                Vector2 spawnDirection = Quaternion.Euler(0, 0, angle) * Vector2.up; // Direção da bola de fogo
                Vector2 spawnPosition = (Vector2)transform.position + spawnDirection * 0.2f; // Posição inicial

                // Instancia o projetil
                GameObject fireBall = Instantiate(magicProjectile[index], spawnPosition, Quaternion.Euler(0, 0, angle + 75));

                // Calcula o movimento para o projetil, faz ele seguir na mesma direção que ele aponta

                Rigidbody2D rb = fireBall.GetComponent<Rigidbody2D>();
                rb.velocity = spawnDirection * (50 / 60f);
            }

            // reseta o timer do ataque
            currDelayUltimate = 0;
        }
    }

    // Função que faz o Stand recuperar vida do player no combate
    void Regeneration()
    {

        // While this comparison holds, the countdown runs. Each time it drops below zero, a tenth
        // of GetHealth() is passed to AddCurrentHealth and the countdown restarts at
        // regenerationTimer.
        if (PlayerBehaviour.Instance.GetCurrentHealth() < PlayerBehaviour.Instance.GetHealth())
        {
            currRegenerationTimer -= Time.deltaTime;

            if (currRegenerationTimer < 0)
            {
                PlayerBehaviour.Instance.AddCurrentHealth(PlayerBehaviour.Instance.GetHealth() * 0.10f);
                currRegenerationTimer = regenerationTimer;
            }
        }

    }

    #region PHOENIX METHODS

    // Função da parede de fogo
    void CreateFireWall()
    {
        currDelayTwo += Time.deltaTime;
        if (currDelayTwo >= delay[2])
        {
            // The wall lives 10 s. The trail coroutine below needs 10 × 0.5 s = 5 s, so the
            // transform it reads stays alive throughout.
            GameObject fireWall = Instantiate(magicProjectile[2], transform);
            StartCoroutine(CreateFireWallTrail(fireWall.transform));
            Destroy(fireWall, 10);
            currDelayTwo = 0;
        }

        Debug.Log(currDelayTwo);
    }

    // Rastro que a parede de fogo deixa ao ser disparada pelo FireWall
    IEnumerator CreateFireWallTrail(Transform fireWallTransform)
    {
        for (int i = 1; i <= numFireTrails; i++)
        {
            // The trails start at i = 1, so the first one spawns one spacing away from the wall
            // rather than on it.
            Vector3 spawnPosition = fireWallTransform.position + fireWallTransform.forward * (i * fireTrailSpacing);
            GameObject trail = Instantiate(magicProjectile[3], spawnPosition, Quaternion.identity);
            Destroy(trail, 3);
            yield return new WaitForSeconds(0.5f);
        }
    }

    // Ataque final do Phoenix
    void PhoenixExplosion(int magicCont, int index)
    {
        currDelayUltimate += Time.deltaTime;
        if (currDelayUltimate >= delay[1])
        {
            for (int i = 0; i < magicCont; i++)
            {
                // Cálculo do ângulo para espalhar os projéteis em 360 graus
                float angle = i * 360f / magicCont;
                Vector2 spawnDirection = Quaternion.Euler(0, 0, angle) * Vector2.up; // Direção da bola de fogo
                Vector2 spawnPosition = (Vector2)transform.position + spawnDirection * 0.2f; // Posição inicial

                // Instancia o projetil
                GameObject redMagic = Instantiate(magicProjectile[index], spawnPosition, Quaternion.Euler(0, 0, angle + 75));

                // Calcula o movimento para o projetil, faz ele seguir na mesma direção que ele aponta
                Rigidbody2D rb = redMagic.GetComponent<Rigidbody2D>();
                rb.velocity = spawnDirection * (50 / 60f);

                // Each projectile is removed after 10 s whether or not it hits anything.
                Destroy(redMagic, 10);
            }

            // reseta o timer do ataque
            currDelayUltimate = 0;
        }
    }

    #endregion

    #region SHADOW WHISPERS METHODS

    // Throw Shadow Smoke
    void ShadowSmoke()
    {
        currDelayUltimate += Time.deltaTime;
        if (currDelayUltimate >= delay[1])
        {
            Instantiate(magicProjectile[1], transform);

            // reseta o timer do ataque
            currDelayUltimate = 0;
        }
    }

    IEnumerator ThrowBlackHole()
    {
        GameObject blackHole = Instantiate(magicProjectile[2], transform.position, Quaternion.identity);
        // The stand's GameObject name is handed to the black hole's Magic component.
        blackHole.GetComponent<Magic>().SetStandName(this.name);
        yield return new WaitForSeconds(10);

        isBlackHole = false;
    }

    IEnumerator ShadowModeOn()
    {
        // Cycle: 25 s wait, 5 s with the mode on, then 5 s after switching off before isShadowMode
        // allows a new cycle.
        isShadowMode = true;
        yield return new WaitForSeconds(25);

        // No shadow ativo
        PlayerBehaviour.Instance.GetComponent<UpgradeController>().ShadowMode(10, 1000, true);

        yield return new WaitForSeconds(5);

        StartCoroutine(ShadowModeOff());
    }

    IEnumerator ShadowModeOff()
    {
        // retorna as configurações normais do player
        PlayerBehaviour.Instance.GetComponent<UpgradeController>().ShadowMode(0, 0, false);

        yield return new WaitForSeconds(5);
        isShadowMode = false;
    }

    #endregion

    #region THUNDER ROSE METHODS

    // Throw ShockWaves
    void ShockWave(int magicCont)
    {
        currDelayTwo += Time.deltaTime;
        if (currDelayTwo >= delay[1])
        {
            for (int i = 0; i < magicCont; i++)
            {
                // Cálculo do ângulo para espalhar os projéteis em 360 graus
                float angle = i * 360f / magicCont;
                Vector2 spawnDirection = Quaternion.Euler(0, 0, angle) * Vector2.up; // Direção da bola de fogo
                Vector2 spawnPosition = (Vector2)transform.position + spawnDirection * 0.6f; // Posição inicial

                // Instancia o projetil
                GameObject shockWave = Instantiate(magicProjectile[1], spawnPosition + new Vector2(0, 2), Quaternion.Euler(90, 0, angle));

                Destroy(shockWave, 2);
            }

            // reseta o timer do ataque
            currDelayTwo = 0;
        }
    }

    // Throw Axels
    IEnumerator ThrowAxel()
    {
        yield return new WaitForSeconds(25);
        Instantiate(magicProjectile[2], transform );
        yield return new WaitForSeconds(10);

        canAxel = true;
    }

    void AxelExplosion(int axelCont)
    {
        currDelayUltimate += Time.deltaTime;
        // AxelExplosion uses delay[2] where ShockWave uses delay[1]. The two also run on separate
        // timers.
        if (currDelayUltimate >= delay[2])
        {
            for (int i = 0; i < axelCont; i++)
            {
                // Cálculo do ângulo para espalhar os projéteis em 360 graus
                float angle = i * 360f / axelCont;
                Vector2 spawnDirection = Quaternion.Euler(0, 0, angle) * Vector2.up; // Direção da bola de fogo
                Vector2 spawnPosition = (Vector2)transform.position + spawnDirection * 0.4f; // Posição inicial

                // Instancia o projetil
                Instantiate(magicProjectile[2], spawnPosition, Quaternion.identity);
            }

            // reseta o timer do ataque
            currDelayUltimate = 0;
        }
    }

    #endregion

    #region DRAGON ZEPPELIN METHODS

    //Drgon Explosion
    void DragonExplosion(int fireCont)
    {
        currDelayUltimate += Time.deltaTime;
        if (currDelayUltimate >= delay[1])
        {
            for (int i = 0; i < fireCont; i++)
            {
                // Cálculo do ângulo para espalhar os projéteis em 360 graus
                float angle = i * 360f / fireCont;
                Vector2 spawnDirection = Quaternion.Euler(0, 0, angle) * Vector2.up; // Direção da bola de fogo
                Vector2 spawnPosition = (Vector2)transform.position + spawnDirection * 0.4f; // Posição inicial

                // Instancia o projetil
                GameObject directionalFire = Instantiate(magicProjectile[0], spawnPosition, Quaternion.identity);
                Destroy(directionalFire, 4);
            }

            // reseta o timer do ataque
            currDelayUltimate = 0;
        }
    }

    // Dragon breath ATK
    IEnumerator DragonBreath()
    {
        for (int i = 1; i <= numDragonBreath; i++)
        {
            Instantiate(magicProjectile[0], transform);
            yield return new WaitForSeconds(0.1f);
        }

        // The gap between bursts is 6 × 0.1 s of firing plus delay[0].
        yield return new WaitForSeconds(delay[0]);
        canBreath = true;
    }

    // Dragon Roar ATK
    IEnumerator DragonRoar()
    {
        for (int i = 1;i <= numDragonRoar; i++)
        {
            GameObject fireSpell = Instantiate(magicProjectile[2], transform);
            // The rotation is set after parenting, so it overrides the orientation inherited from
            // the stand.
            fireSpell.transform.rotation = Quaternion.Euler(-90, 0, 0);
            Destroy(fireSpell, 2);

            yield return new WaitForSeconds(1);
        }

        yield return new WaitForSeconds(delay[2]);
        canRoar = true;
    }

    // DragonMode On
    IEnumerator DragonModeOn()
    {
        // Same 25 s / 5 s / 5 s cycle as the shadow mode.
        isDragonMode = true;
        yield return new WaitForSeconds(25);

        // No dragon ativo
        PlayerBehaviour.Instance.GetComponent<UpgradeController>().DragonMode(10, 100, true);

        yield return new WaitForSeconds(5);

        StartCoroutine(DragonModeOff());
    }

    // DragonMode off
    IEnumerator DragonModeOff()
    {
        // retorna as configurações normais do player
        PlayerBehaviour.Instance.GetComponent<UpgradeController>().DragonMode(0, 0, false);

        yield return new WaitForSeconds(5);
        isDragonMode = false;
    }

    #endregion

    #region QUEEN CLOCK METHODS

    public void TimePaused()
    {
        currDelayUltimate += Time.deltaTime;

        // While the timer is below delay[1], the pause is forced off and the HUD volume hidden on
        // every frame. Once the timer is reached, the pause lasts the coroutine's 5 s and then the
        // timer resets.
        if(currDelayUltimate >= delay[1])
        {
            // The flag stays true during the 5 s, which keeps the coroutine from being restarted
            // every frame.
            if (!PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused)
            {
                StartCoroutine(TimePausedCoroutine());
            }

        }
        else
        {
            PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused = false;
            HudManager.Instance.TimePausedVolume.SetActive(false);

        }
    }

    IEnumerator TimePausedCoroutine()
    {
        PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused = true;
        timePausedParticle.Play();
        HudManager.Instance.TimePausedVolume.SetActive(true);
        yield return new WaitForSeconds(5);
        currDelayUltimate = 0;
    }

    #endregion

    #endregion

    /// <summary>
    /// Raises the tier by at most one per frame until it reaches CardTier. Lowering CardTier never
    /// lowers currentTier.
    /// </summary>
    public void UpgradeStand()
    {
        if (currentTier < CardTier)
        {
            currentTier++;
        }
    }
}
