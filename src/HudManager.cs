/*
 * Drives the in-game HUD references and the end-of-stage results screen through one shared
 * instance. Other code reaches the bars, texts and panels through the static Instance and the
 * property wrappers. ShowEndStageHUD starts the results flow: it picks the win or lose title,
 * records a new best reward, and runs one coroutine that counts points, shows the time, counts
 * kills, counts coins and then reveals the buttons, each step waiting for the one before. The
 * counters share the isSkipping flag, so one action press jumps the running counter to its final
 * value.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class HudManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Image lifeBar;
    public Image LifeBar
    {
        get { return lifeBar; }
        set { lifeBar = value; }
    }

    public Image XpBar
    {
        get { return xpBar; }
        set { xpBar = value; }
    }

    [SerializeField] private Image xpBar;
    [SerializeField] private TextMeshProUGUI lifeText;
    public TextMeshProUGUI LifeText
    {
        get { return lifeText; }
        set { lifeText = value; }
    }

    public TextMeshProUGUI XpText
    {
        get { return xpText; }
        set { xpText = value; }
    }

    [SerializeField] private TextMeshProUGUI xpText;
    [SerializeField] private TextMeshProUGUI levelText;
    public TextMeshProUGUI LevelText
    {
        get { return levelText; }
        set { levelText = value; }
    }

    public GameObject LevelUp
    {
        get { return levelUp; }
        set { levelUp = value; }
    }

    [SerializeField] private GameObject levelUp;
    [SerializeField] private GameObject pausedMenu;
    [SerializeField] private GameObject[] newReward;
    [SerializeField] private TextMeshProUGUI timerText;
    public TextMeshProUGUI TimerText
    {
        get { return timerText; }
        set { timerText = value; }
    }

    public GameObject TimePausedVolume
    {
        get { return timePausedVolume; }
        set { timePausedVolume = value; }
    }

    [SerializeField] private GameObject timePausedVolume;

    public GameObject damegePopUp;
    public GameObject dodgePopUp;

    public GameObject PausedMenu
    {
        get { return pausedMenu; }
        set { pausedMenu = value; }
    }

    [Header("HUD in game")]
    [SerializeField] private TextMeshProUGUI coinsUpdadeText;
    public TextMeshProUGUI CoinsUpdadeText
    {
        get { return coinsUpdadeText; }
        set { coinsUpdadeText = value; }
    }
    [SerializeField] private GameObject autoShooterActive;
    public GameObject AutoShooterActive
    {
        get { return autoShooterActive; }
        set { autoShooterActive = value; }
    }
    [SerializeField] private GameObject autoShooterDisable;
    public GameObject AutoShooterDisable
    {
        get { return autoShooterDisable; }
        set { autoShooterDisable = value; }
    }
    [SerializeField] private GameObject keyAutoShooter;

    [Header("Coins/Points")]
    [SerializeField] private GameObject hudEndGame;
    [SerializeField] private GameObject titleEndGameWin;
    [SerializeField] private GameObject titleEndGameLose;
    [SerializeField] private TextMeshProUGUI pointsText;
    [SerializeField] private TextMeshProUGUI coinsText;
    [SerializeField] private TextMeshProUGUI totalCoinsText;
    [SerializeField] private TextMeshProUGUI timeText;
    [SerializeField] private TextMeshProUGUI killsText;
    [SerializeField] private float countDuration;
    [SerializeField] private GameObject buttonsLose;
    [SerializeField] private GameObject buttonsWin;
    /// <summary>
    /// Set by an action press inside a counter and cleared when that counter ends, so a skip cuts
    /// short only the counter running at the time.
    /// </summary>
    private bool isSkipping = false;

    private static HudManager instance;
    /// <summary>
    /// Holds the first HudManager to run Awake and is null until then.
    /// </summary>
    public static HudManager Instance
    {
        get
        {
            return instance;
        }
    }
    private void Awake()
    {
        // A second HudManager destroys its GameObject and returns before starting its own timer,
        // so Instance keeps pointing at the first one.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        StartCoroutine(DisableHUD());
    }
    private IEnumerator DisableHUD()
    {
        yield return new WaitForSeconds(30);
        // Thirty seconds of scaled time after Awake, the auto-shooter indicators and key hint are
        // shrunk to zero scale, which hides them without deactivating them.
        autoShooterDisable.transform.localScale = Vector3.zero;
        autoShooterActive.transform.localScale = Vector3.zero;
        keyAutoShooter.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Each step adds a tenth of what remains, at least one, so a target of 100 shows 10, 19, 27,
    /// 34 and so on. A target of zero or less skips the loop and only writes the target.
    /// </summary>
    private IEnumerator CountPoints(int targetPoints)
    {
        int currentPoints = 0;

        while (currentPoints < targetPoints && !isSkipping)
        {
            currentPoints += Mathf.Max(1, (targetPoints - currentPoints) / 10);
            pointsText.text = currentPoints.ToString();

            // The loop only runs with a positive target, so this never divides by zero. The delay
            // grows as the count nears the target: after the first step toward 100 it is 0.1 ×
            // countDuration, and on the last step it is the full countDuration.
            float acceleration = 1f - (float)(targetPoints - currentPoints) / targetPoints;
            yield return new WaitForSeconds(countDuration * acceleration);

            // Input is checked once after each wait, and a press ends the loop at its next
            // condition check.
            if (InputManager.GetActionInput())
            {
                ManagerSound.Instance.PlayAudioClick();
                isSkipping = true;
            }
        }

        // Written after the loop so a skipped count still ends on the exact target, and the flag
        // is cleared so the next counter animates again.
        pointsText.text = targetPoints.ToString();
        isSkipping = false;
    }

    /// <summary>
    /// Counts the stage coins up from zero, then counts the running total up from the saved total
    /// minus this stage's coins to the saved total.
    /// </summary>
    private IEnumerator CountCoins(int coinsFromPoints, int stageCoins)
    {
        // Assumes "TotalCoins" already includes this stage's coins; e.g. saved 500 with 120 coins
        // starts the total counter at 380.
        int currentCoins = 0;
        int currentTotalCoins = PlayerPrefs.GetInt("TotalCoins") - stageCoins;

        while (currentCoins < stageCoins && !isSkipping)
        {
            currentCoins += Mathf.Max(1, (stageCoins - currentCoins) / 10);
            coinsText.text = currentCoins.ToString();

            float acceleration = 1f - (float)(stageCoins - currentCoins) / stageCoins;
            yield return new WaitForSeconds(countDuration * acceleration);

            if (InputManager.GetActionInput())
            {
                ManagerSound.Instance.PlayAudioClick();
                isSkipping = true;
            }
        }
        // A skip during the stage loop leaves isSkipping set until the end of this method, so this
        // total loop is skipped as well.
        while (currentTotalCoins < PlayerPrefs.GetInt("TotalCoins") && !isSkipping)
        {
            currentTotalCoins += Mathf.Max(1, (PlayerPrefs.GetInt("TotalCoins") - currentTotalCoins) / 10);
            totalCoinsText.text = currentTotalCoins.ToString();

            // Same easing as above, but measured against the whole saved total: going from 380 to
            // 392 of 500 gives a first delay of about 0.78 × countDuration.
            float acceleration = 1f - (float)(PlayerPrefs.GetInt("TotalCoins") - currentTotalCoins) / PlayerPrefs.GetInt("TotalCoins");
            yield return new WaitForSeconds(countDuration * acceleration);

            if (InputManager.GetActionInput())
            {
                ManagerSound.Instance.PlayAudioClick();
                isSkipping = true;
            }
        }

        // Both texts end on their final values, whether the loops finished or were skipped.
        coinsText.text = stageCoins.ToString();
        totalCoinsText.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        isSkipping = false;
    }

    /// <summary>
    /// Same stepping, easing and skip handling as CountPoints, written to killsText.
    /// </summary>
    private IEnumerator CountKills(int targetKills)
    {
        int currentKills = 0;

        while (currentKills < targetKills && !isSkipping)
        {
            currentKills += Mathf.Max(1, (targetKills - currentKills) / 10);
            killsText.text = currentKills.ToString();

            float acceleration = 1f - (float)(targetKills - currentKills) / targetKills;
            yield return new WaitForSeconds(countDuration * acceleration);

            if (InputManager.GetActionInput())
            {
                ManagerSound.Instance.PlayAudioClick();
                isSkipping = true;
            }
        }

        killsText.text = targetKills.ToString();
        isSkipping = false;
    }

    private void ShowTime(float elapsedTime)
    {
        // For 125.7 seconds this gives 2 minutes and 5 seconds, shown as 2:05. Seconds are padded
        // to two digits and minutes are not.
        int minutes = Mathf.FloorToInt(elapsedTime / 60);
        int seconds = Mathf.FloorToInt(elapsedTime % 60);
        timeText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// The counting sequence is started but not awaited, so the reward check below runs at once,
    /// within this same call.
    /// </summary>
    public void ShowEndStageHUD(int points, int coinsFromPoints, int coins, float elapsedTime, int kills)
    {
        if (GameManager.Instance.IsLose)
        {
            titleEndGameLose.SetActive(true);
        }
        else
        {
            titleEndGameWin.SetActive(true);
        }
        hudEndGame.SetActive(true);
        StartCoroutine(DisplayEndStageInfo(points, coinsFromPoints, coins, elapsedTime, kills));

        // Integer division, so 301 points give a reward of 150. Only a value above the stored
        // Player_Reward (0 when unset) shows both markers and saves it, so a tie hides them.
        // newReward needs at least two elements.
        int reward = points / 2;

        if (reward > PlayerPrefs.GetInt("Player_Reward"))
        {
            newReward[0].SetActive(true);
            newReward[1].SetActive(true);
            PlayerPrefs.SetInt("Player_Reward", reward);
        }
        else
        {
            newReward[0].SetActive(false);
            newReward[1].SetActive(false);
        }
    }

    private IEnumerator DisplayEndStageInfo(int points, int coinsFromPoints, int coins, float elapsedTime,
            int kills)
    {
        // Each yield return on StartCoroutine waits for that counter to finish, so the texts fill
        // in the order points, time, kills, coins, and only then do the buttons appear.
        yield return StartCoroutine(CountPoints(points));
        ShowTime(elapsedTime);
        yield return StartCoroutine(CountKills(kills));
        yield return StartCoroutine(CountCoins(coinsFromPoints, coins));
        yield return StartCoroutine(ShowButtons());
    }

    private IEnumerator ShowButtons()
    {
        // After half a second this activates each button group that is assigned, then tells
        // MenuManager, if one exists, that the end-game HUD is showing.
        yield return new WaitForSeconds(0.5f);
        if (buttonsLose != null)
        {
            buttonsLose.SetActive(true);
        }
        if (buttonsWin != null)
        {
            buttonsWin.SetActive(true);
        }
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.OnEndGameHUD();
        }
    }
}
