/*
 * Each frame, Update scans ManagerUpgrade.Instance.Cards by card name and copies matching values
 * into local chance and value fields. It also heals the player for regeneration and sets the
 * weapon's reload timer for reloadspeed. Other code reads these through AttackCritical and the Get
 * methods, which either roll Random.Range(0, generalChance) against a chance field or return a
 * stored value. ShadowMode and DragonMode override player stats. When switched off, they restore
 * speed, defence and attack snapshots that Update takes only while neither mode is active.
 */
using TMPro;
using UnityEngine;

public class UpgradeController : MonoBehaviour
{
    [Header("Regeneretion")]
    [SerializeField] private float regenerationTimer = 2f;
    /// <summary>
    /// Counts down to the next heal, and Start and each heal reset it to regenerationTimer.
    /// </summary>
    [SerializeField] private float currRegenerationTimer = 2f;


    [Header("Attack Critical")]
    [SerializeField] private int criticalChance = 1;
    [SerializeField] private int criticalDamege = 2;


    [Header("Dodge")]
    [SerializeField] private int dodgechance = 1;

    [Header("Settings")]
    [SerializeField][Range(5,100)] private int generalChance;

    [Header("Vampirsm")]
    [SerializeField] private float vampirsmValue;

    [Header("Paralyze")]
    [SerializeField] private int paralyzeChance;
    [Header("Bleeding")]
    [SerializeField] private int bleedingChance;
    [Header("Fragmentation")]
    [SerializeField] private int fragmentationValue;
    [Header("Rebound")]
    [SerializeField] private int reboundValue;
    [Header("FireBullet")]
    [SerializeField] private int fireValue;

    [Header("Stands")]
    [SerializeField] private ParticleSystem shadowParticle;
    [SerializeField] private ParticleSystem dragonParticle;

    [Header("Reload")]
    [SerializeField] private float reloadTimerBase;
    /// <summary>
    /// Set once the weapon's reload timer is captured, so later frames stop overwriting
    /// reloadTimerBase with the reduced timer.
    /// </summary>
    private bool getReloadTime;

    /// <summary>
    /// These stat snapshots are restored when ShadowMode or DragonMode is switched off.
    /// </summary>
    [SerializeField] private float initialSpeed;
    [SerializeField] private float initialDefence;
    [SerializeField] private float initialAttack;
    [SerializeField] private bool isDragonMode;
    [SerializeField] private bool isShadowMode;

    [SerializeField] private bool isTimePaused;

    public bool IsTimePaused
    {
        get => isTimePaused;
        set => isTimePaused = value;
    }
    private void Start()
    {
        currRegenerationTimer = regenerationTimer;
    }

    private void Update()
    {
        SetRegeneration();
        SetAttackCritical();
        ReloadSpeed();
        SetDodge();
        SetParalyzeBullet();
        SetVampirsmBullet();
        SetBleedingBullet();
        SetFragmentationBullet();
        SetReboundBullet();
        SetFireBullet();
        #region Stands
        // Snapshots refresh only while neither mode is on, so the stats a mode sets are never
        // saved as the ones to restore.
        if (!isShadowMode && !isDragonMode)
        {
            initialSpeed = PlayerBehaviour.Instance.GetSpeed();
            initialDefence = PlayerBehaviour.Instance.GetDefense();
        }

        if (!isDragonMode && !isShadowMode)
        {
            initialSpeed = PlayerBehaviour.Instance.GetSpeed();
            initialAttack = PlayerBehaviour.Instance.GetAttack();
        }
        #endregion
        // Checked each frame until a Weapon child exists, and the first one found supplies
        // reloadTimerBase.
        if (PlayerBehaviour.Instance.GetComponentInChildren<Weapon>() != null && !getReloadTime)
        {
            reloadTimerBase = PlayerBehaviour.Instance.GetComponentInChildren<Weapon>().ReloadTimer;
            getReloadTime = true;
        }
    }

    public void SetRegeneration()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            // The countdown advances only while health is below maximum, so at full health it
            // pauses at its partial value instead of resetting.
            if (ManagerUpgrade.Instance.Cards[i].name == "regeneration" && PlayerBehaviour.Instance.GetCurrentHealth() < PlayerBehaviour.Instance.GetHealth())
            {
                currRegenerationTimer -= Time.deltaTime;

                if (currRegenerationTimer < 0)
                {
                    // The card value is passed straight to AddCurrentHealth as the heal amount
                    // each time the timer expires.
                    PlayerBehaviour.Instance.AddCurrentHealth(ManagerUpgrade.Instance.Cards[i].value);
                    // For example, a regenerationTimer of 2 heals about every 2 seconds while
                    // health is missing.
                    currRegenerationTimer = regenerationTimer;
                }
            }
        }
    }

    /// <summary>
    /// Returns a damage multiplier: criticalDamege on a hit, otherwise 1.
    /// </summary>
    public int AttackCritical()
    {
        // Succeeds on criticalChance of generalChance values; with generalChance 10 and
        // criticalChance 1, only value 0 hits, a 10% rate.
        if (Random.Range(0, generalChance) < criticalChance)
        {
            return criticalDamege;

        }
        else return 1;


    }
    public void SetDodge()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            if (ManagerUpgrade.Instance.Cards[i].name == "dodgechance")
            {
                // The value is rounded to a whole count out of generalChance, and if several cards
                // share the name, the last in the list wins.
                dodgechance = Mathf.RoundToInt(ManagerUpgrade.Instance.Cards[i].value);
            }
        }

    }
    /// <summary>
    /// Returns a multiplier of 0 on a dodge and 1 otherwise, and plays the sound and popup only on
    /// a dodge; a dodgechance of 1 with a generalChance of 20 succeeds only on roll 0, a 5% rate.
    /// </summary>
    public int GetDodge()
    {
        if (Random.Range(0, generalChance) < dodgechance)
        {

            ManagerSound.Instance.PlayAudioDodge();

            DodgePopUp();

            return 0;

        }
        else return 1;

    }
    protected void DodgePopUp()
    {
        // The popup spawns at this object's position, gets a small upward kick with a random
        // sideways part, and is removed after 0.6 seconds.
        GameObject dodgePopInst = Instantiate(HudManager.Instance.dodgePopUp, gameObject.transform.position, Quaternion.identity);
        dodgePopInst.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.Range(-0.5f, 0.5f), 1), ForceMode2D.Impulse);
        Destroy(dodgePopInst, 0.6f);
    }

    public void SetAttackCritical()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            if (ManagerUpgrade.Instance.Cards[i].name == "criticalchance")
            {
                criticalChance = Mathf.RoundToInt(ManagerUpgrade.Instance.Cards[i].value);
            }

        }
    }

    private void ReloadSpeed()
    {
        // Without a Weapon child there is no reload timer to change.
        if (PlayerBehaviour.Instance.GetComponentInChildren<Weapon>() != null)
        {
            for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
            {
                if (ManagerUpgrade.Instance.Cards[i].name == "reloadspeed")
                {
                    // The card value is the fraction of the base that is removed, so a base of 2
                    // and a value of 0.25 give 2 - 0.5 = 1.5; because each frame starts from
                    // reloadTimerBase, the same card yields the same timer instead of shrinking it
                    // further.
                    PlayerBehaviour.Instance.GetComponentInChildren<Weapon>().ReloadTimer = reloadTimerBase - (reloadTimerBase * ManagerUpgrade.Instance.Cards[i].value);
                }
            }

        }
    }

    /// Ataques Especiais
    private void SetVampirsmBullet()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            if (ManagerUpgrade.Instance.Cards[i].name == "vampirsm")
            {
                // Kept unrounded because ApplyVampirsmBullet multiplies it by the damage.
                vampirsmValue = ManagerUpgrade.Instance.Cards[i].value;
            }
        }
    }

    /// <summary>
    /// Heals by damage times vampirsmValue, rounded, so damage 40 with a value of 0.1 heals 4 and
    /// shows "4" in a green popup for one second; a value of zero or less does nothing.
    /// </summary>
    public void ApplyVampirsmBullet(float enemyCurrentDamage)
    {
        if (vampirsmValue > 0)
        {

            PlayerBehaviour.Instance.AddCurrentHealth(Mathf.RoundToInt(enemyCurrentDamage * vampirsmValue));
            GameObject valuePopInst = Instantiate(HudManager.Instance.damegePopUp, gameObject.transform.position, Quaternion.identity);
            valuePopInst.GetComponentInChildren<TextMeshProUGUI>().color = Color.green;
            valuePopInst.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.Range(-0.5f, 0.5f), 1), ForceMode2D.Impulse);
            valuePopInst.GetComponentInChildren<TextMeshProUGUI>().text = Mathf.RoundToInt((enemyCurrentDamage * vampirsmValue)).ToString();
            Destroy(valuePopInst, 1);

        }


    }

    private void SetFragmentationBullet()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            if (ManagerUpgrade.Instance.Cards[i].name == "fragmentation")
            {
                // The value is rounded to an integer, and the last matching card wins.
                fragmentationValue = Mathf.RoundToInt(ManagerUpgrade.Instance.Cards[i].value);
            }
        }

    }
    public int GetFragmentationBullet()
    {
        // Returns the stored value, or 0 when it is zero or negative, and GetReboundBullet and
        // GetFireBullet follow the same rule.
        if (fragmentationValue > 0)
        {
            return fragmentationValue;
        }
        else
            return 0;
    }
    private void SetReboundBullet()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            if (ManagerUpgrade.Instance.Cards[i].name == "rebound")
            {
                reboundValue = Mathf.RoundToInt(ManagerUpgrade.Instance.Cards[i].value);
            }
        }
    }
    public int GetReboundBullet()
    {
        if (reboundValue > 0)
        {
            return reboundValue;
        }
        else
            return 0;
    }
    private void SetFireBullet()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            // This name is matched exactly, with capitals and a space, unlike the lowercase names
            // the other lookups use.
            if (ManagerUpgrade.Instance.Cards[i].name == "Fire Bullet")
            {
                fireValue = Mathf.RoundToInt(ManagerUpgrade.Instance.Cards[i].value);
            }
        }
    }
    public int GetFireBullet()
    {
        if (fireValue > 0)
        {
            return fireValue;
        }
        else
            return 0;
    }
    private void SetParalyzeBullet()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            if (ManagerUpgrade.Instance.Cards[i].name == "paralyze")
            {
                paralyzeChance = Mathf.RoundToInt(ManagerUpgrade.Instance.Cards[i].value);
            }
        }
    }
    /// <summary>
    /// Returns a flag, 1 on success and 0 otherwise, rather than a damage multiplier; a
    /// paralyzeChance of 0 never succeeds because no roll is below 0.
    /// </summary>
    public int GetParalyze()
    {
        if (Random.Range(0, generalChance) < paralyzeChance)
        {
            return 1;
        }
        else return 0;

    }

    private void SetBleedingBullet()
    {
        for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
        {
            if (ManagerUpgrade.Instance.Cards[i].name == "bleeding")
            {
                bleedingChance = Mathf.RoundToInt(ManagerUpgrade.Instance.Cards[i].value);
            }
        }
    }
    public int GetBleeding()
    {
        // Uses the same roll as GetParalyze, but with bleedingChance.
        if (Random.Range(0, generalChance) < bleedingChance)
        {
            return 1;
        }
        else return 0;

    }

    /// Все на что влияет Stands
    public void ShadowMode(int speed, int defense, bool particlePlay)
    {


        // Switching on overrides speed and defence, and the flag stops Update from refreshing the
        // snapshots.
        if (particlePlay == true)
        {
            isShadowMode = true;
            shadowParticle.Play();
            PlayerBehaviour.Instance.SetSpeed(speed);
            PlayerBehaviour.Instance.SetDefense(defense);
        }

        // Switching off restores the snapshots and ignores the speed and defense arguments.
        if (particlePlay == false)
        {
            isShadowMode = false;
            shadowParticle.Stop();
            PlayerBehaviour.Instance.SetSpeed(initialSpeed);
            PlayerBehaviour.Instance.SetDefense(initialDefence);
        }
    }

    public void DragonMode(int speed, int attack, bool particlePlay)
    {


        // Follows the same pattern as ShadowMode, but overrides attack instead of defence.
        if (particlePlay == true)
        {
            isDragonMode = true;
            dragonParticle.Play();
            PlayerBehaviour.Instance.SetSpeed(speed);
            PlayerBehaviour.Instance.SetNewAttack(attack);
        }

        if (particlePlay == false)
        {
            isDragonMode = false;
            dragonParticle.Stop();
            PlayerBehaviour.Instance.SetSpeed(initialSpeed);
            PlayerBehaviour.Instance.SetNewAttack(initialAttack);
        }
    }

}
