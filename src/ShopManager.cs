/*
 * A per-scene singleton that buys shop items through CurrencyManager and records each purchase in
 * PlayerPrefs.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    private static ShopManager instance;
    public static ShopManager Instance => instance;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    public void BuyItem(string itemName, int cost, int tier, ItemType itemType)
    {
        // The tier is stored only when SpendCoins returns true; it overwrites whatever tier was
        // stored before, lower or higher.
        if (CurrencyManager.Instance.SpendCoins(cost))
        {
            // Same key ShopItem checks, e.g. "Upgrade_ReloadUpgrade".
            PlayerPrefs.SetInt(itemType.ToString() + "_" + itemName, tier);
            // Save writes the preferences out now instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }
    }
}
