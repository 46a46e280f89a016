/*
 * Chooses which UI button gets focus when a menu opens, and keeps one live instance behind a
 * static reference. VerifyAndSelectButton first looks for an enabled shop item on a visible page,
 * then for a button whose menu page is visible, and passes the first match to MenuManager. It runs
 * once in Start, and DetectPlayer calls it again when its HUD opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelected : MonoBehaviour
{
    [SerializeField]
    private List<Button> primaryButtons;
    [SerializeField]
    private List<Button> fallbackButtons;

    private static ButtonSelected instance;
    public static ButtonSelected Instance => instance;

    private void Awake()
    {
        // A second copy destroys its whole GameObject, so the first instance to register stays the
        // one other scripts reach.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }
    public void VerifyAndSelectButton()
    {
        Button buttonToSelect = FindValidPrimaryButton(primaryButtons);
        if (buttonToSelect != null)
        {
            MenuManager.Instance.OnSetSelected(buttonToSelect.gameObject);
            return;
        }
        // Fallbacks are tried only when no primary button qualifies; if neither list yields a
        // button, the current selection is left as it is.
        buttonToSelect = FindValidFallbackButton(fallbackButtons);
        if (buttonToSelect != null)
        {
            MenuManager.Instance.OnSetSelected(buttonToSelect.gameObject);
            return;
        }
    }
    private Button FindValidPrimaryButton(List<Button> buttons)
    {
        foreach (var button in buttons)
        {
            ShopItem shopItem = button.GetComponent<ShopItem>();
            // Buttons without a ShopItem are skipped, and the first qualifying button in list
            // order wins.
            if (shopItem != null && !shopItem.isDisabled && shopItem.page.activeSelf)
            {
                return button;
            }
        }
        return null;
    }
    private Button FindValidFallbackButton(List<Button> buttons)
    {
        foreach (var button in buttons)
        {
            MenuPage menu = button.GetComponent<MenuPage>();
            if (menu != null && menu.page.activeSelf)
            {
                return button; // Retorna o botão válido
            }
        }
        return null;
    }
    private void Start()
    {
        VerifyAndSelectButton();
    }
}
