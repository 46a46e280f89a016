/*
 * Exposes the ammo texts and gun image through a static Instance that Weapon writes to every
 * frame. The first WeaponHUD to wake claims Instance, and it is not kept across scene loads.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeaponHUD : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private TextMeshProUGUI currentBulletsText;
    [SerializeField] private TextMeshProUGUI maxBulletsText;
    [SerializeField] private Image gunImage;
    public TextMeshProUGUI CurrentBulletsText { get => currentBulletsText; set => currentBulletsText = value; }
    public TextMeshProUGUI MaxBulletsText { get => maxBulletsText; set => maxBulletsText = value; }
    public Image GunImage { get => gunImage; set => gunImage = value; }

    private static WeaponHUD instance;
    public static WeaponHUD Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // A later copy destroys its whole GameObject, so the first instance stays registered.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

}
