/*
 * Toggles a pause menu on the menu input in the camping scene and keeps Time.timeScale at 0 while
 * paused and 1 otherwise.
 */
using UnityEngine;

public class CampingManager : MonoBehaviour
{
    [Header("Menu References")]
    [SerializeField] private GameObject menuPaused;
    [SerializeField] private GameObject optionsMenu;
    [SerializeField] private bool isPaused;

    // Start is called before the first frame update
    void Start()
    {
        if (menuPaused != null)
        {
            menuPaused.SetActive(false);
            optionsMenu.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (menuPaused != null)
        {
            if (InputManager.GetMenuOpenCloseInput())
            {
                isPaused = !isPaused;
                optionsMenu.SetActive(false);
                menuPaused.SetActive(isPaused);
                MenuManager.Instance.OnMenuPause();
            }
        }
        // Time scale is set again every frame from isPaused, so ResumeCamping only needs to clear
        // the flag. The options menu is also hidden whenever the game is not paused.
        if (isPaused)
        {
            Time.timeScale = 0;
        }
        if (!isPaused)
        {
            optionsMenu.SetActive(false);
            Time.timeScale = 1;
        }

    }

    public void ResumeCamping()
    {
        isPaused = false;
        menuPaused.SetActive(false);
    }
    public void ExiteCamping()
    {
        // Clears the pause and restores time scale at once, without hiding the menu.
        isPaused = false;
        Time.timeScale = 1;
    }


}
