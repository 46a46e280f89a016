/*
 * Public handlers for UI buttons that resume, restart, change scenes, toggle a panel, clear saved
 * preferences, open a link or quit; most of them play the click sound first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour
{
    private bool active;

    public void Resume()
    {
        GameManager.Instance.ResumeMenuPause();
    }
    public void Resart()
    {
        ManagerSound.Instance.PlayAudioClick();
        GameManager.Instance.RestartLevel();
    }
    public void ResartMenu()
    {
        // Time scale is global and carries over between scenes, so it is set back to 1 here and
        // before each load so the next screen is not left frozen after a pause.
        Time.timeScale = 1f;
        ManagerSound.Instance.PlayAudioClick();
        GameManager.Instance.GameOver();
    }
    public void BackToCamping(string scene)
    {
        Time.timeScale = 1f;
        ScoreManager.Instance.SaveEndCoins();
        ManagerSound.Instance.PlayAudioClick();
        SceneManager.LoadScene(scene);
    }
    public void ActiveMenu(GameObject obj)
    {
        ManagerSound.Instance.PlayAudioClick();
        // The flag belongs to this component, not to the object passed in. It starts false, so the
        // first call shows obj and the next call hides it, whatever obj's own state is.
        active = !active;
        obj.SetActive(active);
    }
    public void loadScene(string scene)
    {
        Time.timeScale = 1f;
        ManagerSound.Instance.PlayAudioClick();
        SceneManager.LoadScene(scene);
    }
    public void ResetPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
    public void LoadSceneLoader(string scene)
    {
        Time.timeScale = 1f;
        ManagerSound.Instance.PlayAudioClick();
        SceneLoader.Instance.LoadScene(scene);
    }
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
    public void Exit()
    {
        Application.Quit();
    }
}
