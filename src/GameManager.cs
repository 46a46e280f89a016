/*
 * Singleton that runs the stage clock, pause toggling, and the level-up and auto-shooter HUD
 * state, and refreshes the player's health, XP and level on screen every frame. Other scripts read
 * IsPause to freeze themselves and set IsLevelUp. While IsLevelUp is set, Update skips the clock,
 * the pause key and time-scale changes. GameOver ends the stage; after that, the pause key is
 * ignored and the clock stops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem;

public class GameManager : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private string sceneName;
    [SerializeField] private bool isEnd;

    private bool isLevelUp;
    private bool isPause;


    private float gameTimer;
    private bool isWin;
    /// <summary>
    /// Starts true and changes only through GameWin or the IsLose setter.
    /// </summary>
    private bool isLose = true;
    private bool isGameOver;
    [SerializeField] private bool autoShooter;

    #region Time

    [Header("Difficulty Scaling")]
    private float timerIncrementValue = 5;
    /// <summary>
    /// The difficulty threshold starts at 5 seconds and moves 5 seconds further at each step.
    /// </summary>
    private float nextSpawnThreshold = 5;
    private int spawnIndexMultiplier = 1;

    #endregion

    [Header("UI Navegiton")]
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject optionsMenu;

    [Header("Clip Sounds")]
    [SerializeField] private AudioClip levelUpClip;
    private bool levelUpClipPlay;



    // GETTERS AN SETTERS
    public bool IsLevelUp { get => isLevelUp; set => isLevelUp = value; }
    public bool IsPause { get => isPause; set => isPause = value; }
    public static GameManager Instance => instance;
    public float GameTimer { get => gameTimer; set => gameTimer = value; }
    public bool IsWin { get => isWin; set => isWin = value; }
    public bool IsLose { get => isLose; set => isLose = value; }
    public bool AutoShooter { get => autoShooter; set => autoShooter = value; }

    // SINGLETON INSTANCE
    private static GameManager instance;



    void Awake()
    {
        // Verificar si já existe uma instância
        if (instance != null && instance != this)
        {
            Destroy(gameObject); // Destroi esta instância se já existir outra
            return;
        }

        instance = this; // Define esta instância como única
    }

    private void Update()
    {
        if (!isLevelUp)
        {
            if (!isPause)
            {
                // The clock advances only while the player is neither leveling up nor paused.
                GameTimer += Time.deltaTime;
                UpdateTimeHud();
            }

            if (InputManager.GetMenuOpenCloseInput())
            {
                // Once the stage has ended, the pause key is ignored.
                if (!isEnd)
                {
                    isPause = !isPause;
                    HudManager.Instance.PausedMenu.SetActive(isPause);
                    if (isPause)
                    {
                        optionsMenu.SetActive(false);
                        pauseMenu.SetActive(true);
                        MenuManager.Instance.OnMenuPause();
                    }
                    else
                    {
                        MenuManager.Instance.OnNullMenu();

                    }
                }

            }

            if (isPause)
            {
                // Once the stage has ended, time scale is no longer forced to 0 and keeps its last
                // value.
                if (!isEnd)
                {
                    Time.timeScale = 0;
                }


            }
            else
            {
                // Any unpause, from the key or from ResumeMenuPause, restores normal time here on
                // the next frame.
                Time.timeScale = 1;
            }


        }
        // These calls run even during level-up, so the HUD stays current.
        UpdateHealth();
        UpdateXp();
        UpdateLevel();
        LevelUp();
        UpdateAutoShooter();
    }

    private void UpdateAutoShooter()
    {
        if (InputManager.GetAutoShootInput())
        {
            autoShooter = !autoShooter;
        }

        // The toggle flips even without a HudManager; only the indicators need one.
        if (HudManager.Instance != null)
        {
            if (!autoShooter)
            {
                HudManager.Instance.AutoShooterActive.SetActive(false);
                HudManager.Instance.AutoShooterDisable.SetActive(true);
            }
            else
            {
                HudManager.Instance.AutoShooterActive.SetActive(true);
                HudManager.Instance.AutoShooterDisable.SetActive(false);
            }
        }

    }

    private void UpdateTimeHud()
    {
        // For example, 125.4 s is shown as 2:05.
        int minutes = Mathf.FloorToInt(gameTimer / 60);
        int seconds = Mathf.FloorToInt(gameTimer % 60);

        HudManager.Instance.TimerText.text = string.Format("{0}:{1:00}", minutes, seconds);
    }


    private void OnStageEnd()
    {
        ScoreManager.Instance.EndStage();
        isPause = true;
        isEnd = true;

    }


    private void UpdateHealth()
    {
        if (PlayerBehaviour.Instance != null && HudManager.Instance.LifeBar != null)
        {
            // For example, 40 of 80 health fills half the bar.
            HudManager.Instance.LifeBar.fillAmount = PlayerBehaviour.Instance.GetCurrentHealth() / PlayerBehaviour.Instance.GetHealth();
            HudManager.Instance.LifeText.text = Mathf.RoundToInt(PlayerBehaviour.Instance.GetCurrentHealth()).ToString() + " / " + Mathf.RoundToInt(PlayerBehaviour.Instance.GetHealth()).ToString();
        }
    }

    private void UpdateXp()
    {
        if (PlayerBehaviour.Instance != null && HudManager.Instance.XpBar != null)
        {
            HudManager.Instance.XpBar.fillAmount = PlayerBehaviour.Instance.GetCurrentXp() / PlayerBehaviour.Instance.GetXp();
            HudManager.Instance.XpText.text = PlayerBehaviour.Instance.GetCurrentXp().ToString() + " / " + PlayerBehaviour.Instance.GetXp().ToString();
        }
    }
    private void UpdateLevel()
    {
        if (PlayerBehaviour.Instance != null && HudManager.Instance.LevelText != null)
        {
            HudManager.Instance.LevelText.text = PlayerBehaviour.Instance.GetLevel().ToString();
        }
    }

    private void LevelUp()
    {


        if (PlayerBehaviour.Instance != null && HudManager.Instance.LevelUp != null && !isGameOver)
        {
            if (isLevelUp)
            {
                // levelUpClipPlay limits the sound to once per level-up and resets when IsLevelUp
                // goes false.
                if (!levelUpClipPlay)
                {
                    ManagerSound.Instance.PlayAudioSFX(levelUpClip);   
                    levelUpClipPlay = true;
                }
                HudManager.Instance.LevelUp.SetActive(true);
            }
            else
            {
                levelUpClipPlay = false;
                HudManager.Instance.LevelUp.SetActive(false);
            }
        }

    }

    public int TimeBasedDifficultyMultiplier()
    {

        // Each call advances at most one step, so after a long gap the multiplier catches up one
        // step per call. At timer 6 the first call gives multiplier 2 and threshold 10, and
        // returns 20. The result is capped at 100 from multiplier 10 on.
        if (GameTimer >= nextSpawnThreshold)
        {
            spawnIndexMultiplier++;
            nextSpawnThreshold += timerIncrementValue;
        }
        return Mathf.Min(spawnIndexMultiplier * 10, 100);
    }



    public void GameOver()
    {
        isGameOver = true;
        // OnStageEnd sets isPause and isEnd, which stops the clock and disables the pause key.
        OnStageEnd();

    }

    public void GameWin(bool isLose)
    {
        IsLose = isLose;

    }


    public void RestartLevel()
    {
        // Reloads whichever scene is active, by name.
        sceneName = SceneManager.GetActiveScene().name;
        SceneLoader.Instance.LoadScene(sceneName);
        isPause = false;

    }

    public void ResumeMenuPause()
    {
        // Clears the flag; Update then sets time scale back to 1.
        HudManager.Instance.PausedMenu.SetActive(false);
        isPause = false;

    }


}
