/*
 * Holds the cards the player has taken and their HUD icons. SetCard appends each card and counts
 * tier-1 cards per type. The icon methods instantiate an icon into one of two rows. UpdateTierText
 * matches each icon to the cards by name and shows the highest tier found. It is a per-scene
 * singleton: later copies destroy themselves, and it is not kept across loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerUpgrade : MonoBehaviour
{
    [Header("Cards")]
    [SerializeField] private List<CardSO> cards = new List<CardSO>();

    [Header("HUD Icons")]
    [SerializeField] private CardIcon cardIconPrefab;
    [SerializeField] private Transform iconsTypeZero;
    [SerializeField] private Transform iconsTypeOne;
    private List<CardIcon> cardIcons = new List<CardIcon>();

    /// <summary>
    /// Maps card.type to the number of tier-1 cards taken of that type.
    /// </summary>
    private Dictionary<int, int> cardTypeCount = new Dictionary<int, int>();

    private static ManagerUpgrade instance;
    public static ManagerUpgrade Instance => instance;
    public List<CardSO> Cards { get => cards; set => cards = value; }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    public void SetCard(CardSO card)
    {
        cards.Add(card);

        // Counted apart from cards, which ManagerCards prunes of lower tiers.
        if (card.tier == 1)
        {
            // For a new type TryGetValue leaves count at 0, so the first tier-1 card stores 1.
            cardTypeCount.TryGetValue(card.type, out int count);
            cardTypeCount[card.type] = count + 1;
        }
    }

    public void SetCardIconTypeZero(CardSO card)
    {
        SetCardIcon(card, iconsTypeZero);
    }

    public void SetCardIconTypeOne(CardSO card)
    {
        SetCardIcon(card, iconsTypeOne);
    }

    private void SetCardIcon(CardSO card, Transform iconRow)
    {
        // Each call makes a new icon, so calling twice for the same card gives two icons in the
        // row.
        CardIcon cardIcon = Instantiate(cardIconPrefab, iconRow);
        cardIcon.GetComponent<Image>().sprite = card.icon;
        cardIcon.SetCardName(card.name);
        cardIcon.SetTierText(card.tier);
        cardIcons.Add(cardIcon);
    }

    /// <summary>
    /// For each icon, scans every card with the same name and shows the highest tier. For example,
    /// "Speed" at tiers 1 and 2 shows 2. If no card with that name is left, the icon shows 0.
    /// </summary>
    public void UpdateTierText()
    {
        foreach (CardIcon cardIcon in cardIcons)
        {
            int highestTier = 0;
            foreach (CardSO card in cards)
            {
                if (card.name == cardIcon.GetCardName() && card.tier > highestTier)
                {
                    highestTier = card.tier;
                }
            }
            cardIcon.SetTierText(highestTier);
        }
    }

    /// <summary>
    /// A type never counted gives 0.
    /// </summary>
    public int GetTypeCard(int type)
    {
        cardTypeCount.TryGetValue(type, out int count);
        return count;
    }
}
