/*
 * Handles player levelling. Start copies the player's current stats as a fixed base. Every frame,
 * and after each XP gain, a level-up fires once current XP reaches the threshold, unless IsLevelUp
 * is already set. A level-up raises the level, keeps the surplus XP, adds 25 × level^1.5 through
 * AddXp, rescales stats from the base with a random spread, and pauses the game with IsLevelUp
 * set, which blocks further level-ups until it is cleared.
 */
using UnityEngine;

public class ManagerLevel : MonoBehaviour
{
    [Header("Base Stats")]
    [SerializeField] private int baseStrength = 0;
    [SerializeField] private int baseHealth = 0;
    [SerializeField] private int baseSpeed = 0;
    [SerializeField] private int baseDefense = 0;

    [Header("Settings")]
    [SerializeField] private int pointsPerLevel = 2;
    [SerializeField] private float levelExponent = 1.5f;
    [SerializeField] private float rngFactor = 0.08f;

    void Start()
    {
        baseStrength = Mathf.RoundToInt(PlayerBehaviour.Instance.GetAttack());
        baseHealth = Mathf.RoundToInt(PlayerBehaviour.Instance.GetHealth());
        baseSpeed = Mathf.RoundToInt(PlayerBehaviour.Instance.GetSpeed());
        baseDefense = Mathf.RoundToInt(PlayerBehaviour.Instance.GetDefense());
    }

    void Update()
    {
        if (PlayerBehaviour.Instance.GetCurrentXp() >= PlayerBehaviour.Instance.GetXp() && !GameManager.Instance.IsLevelUp)
        {
            LevelUp();
        }
    }
    private void CalculateAttributes(int level)
    {
        // Levels 5, 10, 15 and so on each raise pointsPerLevel by one.
        if (level % 5 == 0)
        {
            pointsPerLevel++;
        }
        //SET ATTRIBUTES
        float strengthBonus = 1f + (level * 0.025f) + Random.Range(-rngFactor, rngFactor);
        // Multipliers always apply to the Start snapshot, so they don't compound. At level 8,
        // strength is 1.2 ± 0.08, and a base of 10 rounds to 11 to 13. Each stat gets its own
        // random draw.
        float healthBonus = 1f + (level * 0.1f) + Random.Range(-rngFactor, rngFactor);
        float speedBonus = 1f + (level * 0.025f) + Random.Range(-rngFactor, rngFactor);

        PlayerBehaviour.Instance.SetNewAttack(Mathf.RoundToInt(baseStrength * strengthBonus));
        PlayerBehaviour.Instance.SetHealth(Mathf.RoundToInt(baseHealth * healthBonus));
        // Defense is scaled by the third multiplier, level × 0.025 plus its own spread.
        PlayerBehaviour.Instance.SetDefense(Mathf.RoundToInt(baseDefense * speedBonus));

        GameManager.Instance.IsPause = true;
        GameManager.Instance.IsLevelUp = true;
    }

    public void GainXP(int xpAmount)
    {
        // The upgrade tier sets the bonus: 0, 15, 30, 50 or 70 percent, so 20 XP at tier 2 adds
        // 26. Any other stored value adds no XP.
        switch (PlayerPrefs.GetInt("Upgrade_XpUpgrade"))
        {
            case 0:
                PlayerBehaviour.Instance.AddCurrentXp(xpAmount);
                break;
            case 1:
                PlayerBehaviour.Instance.AddCurrentXp(Mathf.RoundToInt(xpAmount + xpAmount * 0.15f));
                break;
            case 2:
                PlayerBehaviour.Instance.AddCurrentXp(Mathf.RoundToInt(xpAmount + xpAmount * 0.3f));
                break;
            case 3:
                PlayerBehaviour.Instance.AddCurrentXp(Mathf.RoundToInt(xpAmount + xpAmount * 0.5f));
                break;
            case 4:
                PlayerBehaviour.Instance.AddCurrentXp(Mathf.RoundToInt(xpAmount + xpAmount * 0.7f));
                break;
        }
        if (PlayerBehaviour.Instance.GetCurrentXp() >= PlayerBehaviour.Instance.GetXp() && !GameManager.Instance.IsLevelUp)
        {
            LevelUp();
        }
    }
    private void LevelUp()
    {
        // The level rises by one and the old threshold is subtracted, keeping the surplus.
        PlayerBehaviour.Instance.AddLevel(1);
        PlayerBehaviour.Instance.AddCurrentXp(-Mathf.RoundToInt(PlayerBehaviour.Instance.GetXp()));
        PlayerBehaviour.Instance.AddXp(Mathf.RoundToInt(CalculateRequiredXP()));
        // Only one level is gained per call. A surplus still above the new threshold causes
        // another level-up on a later frame, once IsLevelUp is cleared.
        CalculateAttributes(PlayerBehaviour.Instance.GetLevel());
    }

    private int CalculateRequiredXP()
    {
        int level = PlayerBehaviour.Instance.GetLevel();
        // Uses the level after the increment: reaching level 4 gives 25 × 8 = 200.
        return Mathf.RoundToInt(25 * Mathf.Pow(level, levelExponent));
    }
}
