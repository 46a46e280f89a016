/*
 * Counts points, kills and picked-up coins for one run. At stage end it turns points into coins by
 * integer division, adds the run's coins to the PlayerPrefs total once, and shows the end HUD.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    [Header("Run")]
    [SerializeField] private int points;
    [SerializeField] private int kills;
    [SerializeField] private int coins;

    [Header("Settings")]
    [SerializeField] private int pointsPerCoin = 10;

    private int coinsFromPoints;
    private bool coinsSaved;

    private static ScoreManager instance;
    public static ScoreManager Instance => instance;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    public void AddPoints(int amount)
    {
        points += amount;
    }

    public void AddKill()
    {
        kills++;
    }

    public void AddCoins(int amount)
    {
        coins += amount;
        // The HUD shows only the coins picked up so far, not the ones converted from points.
        HudManager.Instance.CoinsUpdadeText.text = coins.ToString();
    }

    public void EndStage()
    {
        // 95 points with pointsPerCoin 10 give 9 coins.
        coinsFromPoints = points / pointsPerCoin;
        SaveEndCoins();
        // The coin total shown is coins + coinsFromPoints, for example 12 + 9 = 21.
        HudManager.Instance.ShowEndStageHUD(points, coinsFromPoints, coins + coinsFromPoints, GameManager.Instance.GameTimer, kills);
    }

    public void SaveEndCoins()
    {
        // The run's coins go into "TotalCoins" only once, whichever of EndStage or this comes first.
        if (!coinsSaved)
        {
            // If called before EndStage, coinsFromPoints is still 0, so only the picked-up coins
            // are added, and EndStage's later call adds nothing.
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + coins + coinsFromPoints);
            PlayerPrefs.Save();
            coinsSaved = true;
        }
    }
}
