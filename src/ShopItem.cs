using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents an item in the shop, allowing the player to purchase upgrades.
/// </summary>
public class ShopItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI costText;
    [SerializeField] private TextMeshProUGUI nameText;

    [SerializeField] private Button buyButton;
    [SerializeField] private ShopItemSO itemSO;
    [SerializeField] private GameObject activeButton;

    private string itemName;
    [SerializeField] private Image itemImage;
    private int cost;
    [SerializeField] private int tier; // To determine which tier of upgrade this is (Used for tracking purchases)
    private ItemType itemType;
    public bool isDisabled;
    public GameObject page;

    private Material grayscaleMaterial;

    /// <summary>
    /// Initializes the item from its ScriptableObject data.
    /// </summary>
    private void Start()
    {
        ApplySO();
        costText.text = "$" + cost;
        // Checks the saved purchase flag right away, so items bought in an earlier session start
        // out greyed.
        DisableButton(itemName, cost, itemType);
    }
    /// <summary>
    /// Updates the item's state and UI elements.
    /// </summary>
    private void Update()
    {

        if (!isDisabled)
        {
            // Red means the player can't afford it yet; the colour is re-checked every frame as
            // coins change.
            if (CurrencyManager.Instance.GetTotalCoins() < cost)
            {
                costText.color = Color.red;
            }
            else
            {
                costText.color = Color.white;
            }
        }
        else
        {
            nameText.color = Color.gray;
            costText.color = Color.gray;
        }
        string languageCode = LocalizationManager.Instance.GetCurrentLanguage();
        // The name is localised every frame, so a language change shows up without reopening the
        // shop.
        nameText.text = itemSO.GetLocalizedName(languageCode);
    }
    private void ApplySO()
    {
        itemName = itemSO.itemName;
        itemImage.sprite = itemSO.itemImage;
        cost = itemSO.cost;
        tier = itemSO.tier;
        itemType = itemSO.itemType;
    }
    private void DisableButton(string itemName, int cost, ItemType itemType)
    {
        // The purchase key is "<ItemType>_<itemName>"; this must match whatever key the purchase
        // step saves, or bought items never grey out.
        if (PlayerPrefs.GetInt(itemType.ToString() + "_" + itemName) > 0)
        {
            isDisabled = true;
            costText.color = Color.white;
            itemImage.color = Color.gray;
            buyButton.interactable = false;
        }
    }

    /// <summary>
    /// Initializes the item with the specified parameters.
    /// </summary>
    /// <param name="itemName">The name of the item.</param>
    /// <param name="cost">The cost of the item.</param>
    /// <param name="tier">The tier of the item.</param>
    /// <param name="itemType">The type of the item.</param>
    public void Initialize(string itemName, int cost, int tier, ItemType itemType)
    {
        this.itemName = itemName;
        this.cost = cost;
        this.tier = tier;
        this.itemType = itemType;

        // Add a listener to the buy button to execute the purchase when clicked
        buyButton.onClick.AddListener(() => ShopManager.Instance.BuyItem(itemName, cost, tier, itemType));
    }
    /// <summary>
    /// Called when the buy button is clicked to purchase the item.
    /// </summary>
    public void OnBuyButtonClicked()
    {
        if (activeButton != null && MenuManager.Instance != null)
        {
            // Temporarily change the selected button while the purchase frame is active
            MenuManager.Instance.OnSetSelected(activeButton);
        }

        ShopManager.Instance.BuyItem(itemName, cost, tier, itemType);
        ButtonSelected.Instance.VerifyAndSelectButton();
        // Runs after BuyItem so a purchase that succeeds greys out immediately; if it fails, the
        // button stays enabled.
        DisableButton(itemName, cost, itemType);
    }
    /// <summary>
    /// Disables the button manually when the page is changed.
    /// </summary>
    public void DisableButtonManually()
    {
        // Greys the item without touching PlayerPrefs, so this lasts only until the next load.
        isDisabled = true;
        itemImage.color = Color.gray;
        buyButton.interactable = false;
    }
    /// <summary>
    /// Enables the button manually when returning to the original page.
    /// </summary>
    public void EnableButton()
    {
        isDisabled = false;
        itemImage.color = Color.white;
        buyButton.interactable = true;
    }
}
