/*
 * Runs the player each frame: unless paused, it reads movement and roll input, sets animator flags
 * and layer weights from the direction, and checks for death, while FixedUpdate moves the
 * Rigidbody2D. Awake keeps only one instance, reachable through Instance. Start applies a saved
 * health upgrade before filling current health. A roll is a coroutine that swaps speed for
 * rollSpeed, moves the body directly, briefly moves the object to an invulnerable layer and waits
 * out pause and level-up screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
public class PlayerBehaviour : Character
{
    [Header("References")]
    [SerializeField] private Rigidbody2D rig;
    [SerializeField] private Vector2 _direction; 
    public Vector2 direction
    {
        get { return _direction; }
        set { _direction = value; }
    }
    [SerializeField] private SpriteRenderer sprite;

    [Header("Bools")]
    [SerializeField] private bool isPaused;

    [Header("Animation Settings")]
    [SerializeField] private float deadzone = 0.1f;

    [Header("Roll Settings")]
    [SerializeField] private float rollSpeed = 10f;
    [SerializeField] private float rollDuration = 0.5f;
    [SerializeField] private float invulnerabilityTime = 0.3f;
    /// <summary>
    /// Animator layer last given full weight: 0 for downward, 1 for upward, 2 for horizontal input,
    /// -1 before any of these; SetOtherMove reuses it while input sits inside the deadzone, so the
    /// idle pose keeps facing the last way.
    /// </summary>
    private int lastActiveLayer = -1;
    private bool isRolling = false;
    private float rollTimer;

    public List<Transform> standPoint = new List<Transform>();

    private static PlayerBehaviour instance;
    public static PlayerBehaviour Instance { get { return instance; } }
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        // The upgrade multiplies the current maxHealth, so it has to run before currentHealth is
        // filled; calling it again would multiply once more.
        ApplyUpgrade("Upgrade_HealthUpgrade");
        currentHealth = maxHealth;

        rig = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (GameManager.Instance != null){
            isPaused = GameManager.Instance.IsPause;
            }

        if (!isPaused)
        {
            OnInput();
            SetMoveOrIdle();
            SetOtherMove();
            // This check runs on every unpaused frame, so GameOver and the death sound repeat each
            // frame while health stays at or below zero.
            if (currentHealth <= 0f)
            {
                GameManager.Instance.GameOver();
                PlaySoundDie();
            }
        }
    }

    private void FixedUpdate()
    {
        if (!isPaused)
        {
            OnMove();
        }
    }


    public int GetLevel()
    {
        return level;
    }
    public void AddLevel(int amount)
    {
        level += amount;
    }

    public float GetHealth()
    {
        return maxHealth;
    }

    public void SetHealth(float health)
    {
        maxHealth = health;
    }

    public float GetCurrentHealth()
    {
        return currentHealth;
    }
    public void AddCurrentHealth(float amount)
    {
        // Capped at maxHealth.
        currentHealth = Mathf.Min(amount + currentHealth, maxHealth);
    }

    public float GetXp()
    {
        return xp;
    }

    public void AddXp(int amount)
    {
        xp += amount;
    }

    public float GetCurrentXp()
    {
        return currentXp;
    }

    public void AddCurrentXp(int amount)
    {
        currentXp += amount;
    }

    public void ResetXp()
    {
        currentXp = 0;
    }


    public float GetAttack()
    {
        return attack;
    }

    public void AddAttack(float amount)
    {
        attack += amount;
    }

    public void SetNewAttack(float attack)
    {
        this.attack = attack;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    public float GetDefense()
    {
        return defense;
    }

    public void SetDefense(float defense)
    {
        this.defense = defense;
    }

    /// <summary>
    /// Damage is the hit minus defense, multiplied by the integer from UpgradeController.GetDodge,
    /// which must sit on this object; a factor of 0 cancels the hit. Example: 10 against defense 3
    /// with factor 1 costs 7 health and shows 7.
    /// </summary>
    public void GetHit(float value)
    {
        currentDamage = value - defense;
        int dodgeRoll = gameObject.GetComponent<UpgradeController>().GetDodge();
        currentDamage *= dodgeRoll;
    

        if(currentDamage >0){
            currentHealth -= currentDamage;
            DamagePopUp();
            PlaySoundHit();
        }
        else{
            currentDamage = 0;
        }
    }

    public Vector3 GetMoveDirection()
    {
        return new Vector3(InputManager.GetMovementInput().x, InputManager.GetMovementInput().y, 0).normalized;
    }

    public void Heal(){
        float amountHeal = GetHealAmount();
        currentHealth = Mathf.Min(currentHealth + amountHeal, maxHealth);
    }

    public float GetHealAmount(){
        return maxHealth/3;
    }


    private void OnInput()
    {
        _direction = new Vector2(InputManager.GetMovementInput().x, InputManager.GetMovementInput().y);

        // A roll needs the input, a non-zero direction and a positive speed, and isRolling blocks
        // a second roll until the running one ends.
        if (InputManager.GetRollInput() && !isRolling && _direction.sqrMagnitude > 0 && speed > 0)
        {
            StartCoroutine(Roll());
        }
    }


    private void OnMove()
    {
        // Speed is scaled by 0.1 per second of physics time; with speed 50 and a 0.02 s fixed step
        // the body moves 0.1 units per step.
        rig.MovePosition(rig.position + _direction.normalized * (speed * 0.1f * Time.deltaTime));
    }

private IEnumerator Roll()
    {
        isRolling = true;
        rollTimer = rollDuration;

        // Chame o trigger de rolagem primeiro
        anim.SetTrigger("Roll");

        // Aguarde até que o jogo não esteja mais em pausa
        if (GameManager.Instance != null && 
            (GameManager.Instance.IsLevelUp || GameManager.Instance.IsPause))
        {
            // The pause wait comes before the speed swap, so a roll pressed during a level-up
            // screen only starts moving once the game resumes.
            yield return WaitForGameResume();
        }

        // speed holds rollSpeed for the whole roll and is restored afterward, so a SetSpeed call
        // made during a roll is lost.
        float originalSpeed = speed;
        speed = rollSpeed;

        // The layer switch runs on its own coroutine for invulnerabilityTime, so with defaults the
        // player is protected for 0.3 s of a 0.5 s roll.
        SetInvulnerability(true, invulnerabilityTime);

        while (rollTimer > 0)
        {
            if (_direction.sqrMagnitude > 0.01f)
            {
                rig.MovePosition(rig.position + _direction.normalized * (rollSpeed * Time.deltaTime));
            }

            rollTimer -= Time.deltaTime;

            if (GameManager.Instance != null && 
                (GameManager.Instance.IsLevelUp || GameManager.Instance.IsPause))
            {
                yield return WaitForGameResume();
            }

            yield return null;
        }

        speed = originalSpeed;
        isRolling = false;
    }

    private void SetInvulnerability(bool state, float duration = 0f)
    {
        if (state)
        {
            // Both the Invulnerable and Player layer names must exist in the project's layer
            // settings for these assignments to work.
            gameObject.layer = LayerMask.NameToLayer("Invulnerable");
            StartCoroutine(DisableInvulnerabilityAfterDelay(duration));
        }else{
            gameObject.layer = LayerMask.NameToLayer("Player");
        }
    }

    private IEnumerator DisableInvulnerabilityAfterDelay(float duration)
    {
        yield return new WaitForSeconds(duration);
        gameObject.layer = LayerMask.NameToLayer("Player");
    }

    private IEnumerator WaitForGameResume()
    {
        while (GameManager.Instance != null && 
               (GameManager.Instance.IsLevelUp || GameManager.Instance.IsPause))
        {
            yield return null;
        }
    }

    private void SetMoveOrIdle()
    {
        bool move = _direction.sqrMagnitude > 0;
        anim.SetBool("isMove", move);
    }

    private void SetOtherMove()
    {
        // Clearing all three weights first leaves exactly one layer at weight 1, or none before
        // the first movement.
        ResetLayers();

        // Horizontal input wins over vertical: with deadzone 0.1, (-0.5, 0.9) picks layer 2 with a
        // flipped sprite, while (0.05, 0.8) picks layer 1.
        if (Mathf.Abs(direction.x) > deadzone)
        {
            anim.SetLayerWeight(2, 1);
            sprite.flipX = direction.x < 0;
            lastActiveLayer = 2;
        }
        else if (direction.y > deadzone)
        {
            anim.SetLayerWeight(1, 1);
            lastActiveLayer = 1;
        }
        else if (direction.y < -deadzone)
        {
            anim.SetLayerWeight(0, 1);
            lastActiveLayer = 0;
        }
        else
        {
            if (lastActiveLayer != -1)
            {
                anim.SetLayerWeight(lastActiveLayer, 1);
            }
        }
    }

    private void ResetLayers()
    {
        anim.SetLayerWeight(0, 0);
        anim.SetLayerWeight(1, 0);
        anim.SetLayerWeight(2, 0);
    }

    private void DamagePopUp()
    {
        // The popup prefab needs a Rigidbody2D and a TextMeshProUGUI child; it is pushed upward
        // with a random sideways impulse, shows currentDamage and is destroyed after 0.6 s.
        GameObject damageTextObj = Instantiate(HudManager.Instance.damegePopUp, gameObject.transform.position, Quaternion.identity);
        Rigidbody2D rb = damageTextObj.GetComponent<Rigidbody2D>();
        rb.AddForce(new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), 1.0f), ForceMode2D.Impulse);
        TextMeshProUGUI textMesh = damageTextObj.GetComponentInChildren<TextMeshProUGUI>();
        textMesh.text = currentDamage.ToString();
        Destroy(damageTextObj, 0.6f);
    }

    public void ApplyUpgrade(string upgradeName)
    {
        if (upgradeName == "Upgrade_HealthUpgrade")
        {
            // GetInt returns 0 for a missing key, which falls to default and leaves maxHealth
            // unchanged; levels 1 to 4 multiply by level plus one, so 100 at level 2 becomes 300.
            int healthUpgradeLevel = PlayerPrefs.GetInt(upgradeName); 

            switch (healthUpgradeLevel)
            {
                case 1:
                    maxHealth *= 2; 
                    break;
                case 2:
                    maxHealth *= 3; 
                    break;
                case 3:
                    maxHealth *= 4;
                    break;
                case 4: 
                    maxHealth *= 5; 
                    break;
                default:
                    break;
            }
        }
    }
}
