/*
 * Handles main-menu buttons. On start it hands the first selection to MenuManager and enables
 * Continue only when the "StartGame" pref is above zero, which an unset key never is. Each open
 * and close handler moves gamepad selection to the button of the panel being shown. NewGame wipes
 * saved data and loads the first scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// NewGameButton and newGameButton are separate fields: the first is the main-menu selection,
    /// and the second is used when the new-game panel opens.
    /// </summary>
    [SerializeField] private GameObject NewGameButton;
    [SerializeField] private Button continueButton;
    [SerializeField] private GameObject cretidsButton;
    [SerializeField] private GameObject applyCretidsButton;
    [SerializeField] private GameObject optionsButton;
    [SerializeField] private GameObject applyButton;
    [SerializeField] private GameObject newGameButton;
    bool onGamepad = false;
    void Start()
    {
        if (NewGameButton != null && MenuManager.Instance != null)
        {
            MenuManager.Instance.OnSetSelectedOffGamepad(NewGameButton);
        }
        if (continueButton != null)
        {
            if (PlayerPrefs.GetInt("StartGame") > 0)
            {
                continueButton.interactable = true;
            }
            else
            {
                continueButton.interactable = false;
            }
        }
    }
    public void OnCredits()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.OnSetSelectedOffGamepad(applyCretidsButton);
        }
    }
    public void OffCredits()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.OnSetSelectedOffGamepad(cretidsButton);
        }
    }
    public void OnNewGame()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.OnSetSelectedOffGamepad(newGameButton);
        }
    }
    public void OnOpitons()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.OnSetSelectedOffGamepad(applyButton);
        }
    }
    public void OffOpitons()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.OnSetSelectedOffGamepad(optionsButton);
        }
    }
    public void OnBackMainMenu()
    {
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.OnSetSelectedOffGamepad(NewGameButton);
        }
    }
    public void NewGame()
    {
        // DeleteAll runs before StartGame is set, so the flag that later enables Continue survives
        // the wipe.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("StartGame", 1);
        SceneLoader.Instance.LoadScene("camping");
    }
}
