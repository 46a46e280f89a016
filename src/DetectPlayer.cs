/*
 * Shows a menu HUD while the player's collider touches this object, hides it when contact ends,
 * and sets the first UI selection when it opens.
 */
using UnityEngine;

public class DetectPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject menuHud;
    [SerializeField]
    private GameObject firstButton;

    private void Start()
    {
        // The HUD starts hidden whatever its state in the scene.
        menuHud.SetActive(false);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && menuHud != null)
        {
            menuHud.SetActive(true);

            if (firstButton != null && MenuManager.Instance != null)
            {
                MenuManager.Instance.OnSetSelected(firstButton);
            }
            // This runs after firstButton is selected, so whenever ButtonSelected finds a valid
            // button, its choice replaces firstButton.
            if (ButtonSelected.Instance != null && ButtonSelected.Instance.gameObject.activeSelf)
            {
                ButtonSelected.Instance.VerifyAndSelectButton();
            }
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && menuHud != null)
        {
            menuHud.SetActive(false);
        }
    }
}
