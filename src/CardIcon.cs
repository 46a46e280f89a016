/*
 * Stores a card name for later lookup and shows the card's tier as text. The stored name is never
 * displayed here.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class CardIcon : MonoBehaviour 
{
    public TextMeshProUGUI tierText;

    private string cardName; 
    
    public void SetCardName(string name)
    {
        cardName = name;
    }

    public string GetCardName()
    {
        return cardName; 
    }

    public void SetTierText(int tier)
    {
        tierText.text = tier.ToString();
    }
}
