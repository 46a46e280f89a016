/*
 * Keeps the coin total in a scene singleton: Start loads it from PlayerPrefs under "TotalCoins",
 * AddCoins and SpendCoins save each change to that key, and Update redraws coinText every frame.
 */
using TMPro;
using UnityEngine;

public class CurrencyManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private TextMeshProUGUI coinText;
    private int totalCoins;
    [SerializeField] private int incrementCoins;

    private static CurrencyManager instance;
    public static CurrencyManager Instance => instance;

    private void Awake()
    {
        // A later copy destroys its own GameObject, which keeps the first one as Instance.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
    }

    private void Start()
    {
        // Cargar las monedas del jugador desde PlayerPrefs
        totalCoins = PlayerPrefs.GetInt("TotalCoins", 0);
    }

    public int GetTotalCoins()
    {
        return totalCoins;
    }
    public void AddCoins(int amount)
    {
        totalCoins += amount;
        PlayerPrefs.SetInt("TotalCoins", totalCoins);
    }

    public bool SpendCoins(int amount)
    {
        // A shortfall changes nothing and returns false, so 30 coins and an amount of 50 gives
        // false.
        if (totalCoins >= amount)
        {
            totalCoins -= amount;
            PlayerPrefs.SetInt("TotalCoins", totalCoins);
            return true;
        }
        return false;
    }

    private void Update()
    {
        UpdateCoin();
    }

    private void UpdateCoin()
    {
        coinText.text = "$ " + totalCoins;
    }
}
