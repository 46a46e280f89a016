/*
 * Sets an image every frame to a gamepad or keyboard sprite, following MenuManager's OnGamepad
 * flag; with no MenuManager the image is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePadHUD : MonoBehaviour
{
    [SerializeField]
    private Image myImage;
    [SerializeField]
    private Sprite GamepadSprite;
    [SerializeField]
    private Sprite keyBoardSprite;

    private void Update()
    {
        if (MenuManager.Instance != null)
        {
            if (MenuManager.Instance.OnGamepad)
            {
                myImage.sprite = GamepadSprite;
            }
            else
            {
                myImage.sprite = keyBoardSprite;
            }
        }
    }
}
