/*
 * Defines the data asset behind each card: stat values, type, tier, optional stand prefab and
 * stand data, and per-language names and descriptions. Text lookups try the requested language,
 * then "en", then the first entry in the list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LocalizedText
{
    public string languageCode;
    public string text;
}

[CreateAssetMenu(fileName ="card", menuName = "ScriptableObjects/New card", order = 3)]
public class CardSO : ScriptableObject
{
    [Header("References")]
    public Sprite icon;
    public Sprite iconCard;
    /// <summary>
    /// Card and ManagerCards match on this field, both to pick a stat effect and to pair tiers of
    /// the same card.
    /// </summary>
    public string name;
    public float value;
    public string description;
    public int type;
    /// <summary>
    /// ManagerCards maps tiers 1 to 4 to cover sprites and treats tier 1 as the base card.
    /// </summary>
    public int tier;
    
    [Header("Stand References")]
    public StandSO standSO;
    public GameObject stand;
    public bool isStand;
    
    [Header("Display Text")]
    public List<LocalizedText> localizedNames; 
    public List<LocalizedText> localizedDescriptions; 
    

    /// <summary>
    /// Example: a request for "ja" when only "pt" and "en" entries exist returns the "en" text.
    /// With neither present it returns entry 0. An empty list throws ArgumentOutOfRangeException at
    /// the [0] index.
    /// </summary>
    public string GetLocalizedName(string languageCode)
    {
        var localized = localizedNames.Find(n => n.languageCode == languageCode);
        if(localized == null)
        {
            localized = localizedNames.Find(n => n.languageCode == "en") ?? localizedNames[0];
        }
        return localized.text;
    }

    public string GetLocalizedDescription(string languageCode)
    {
        var localized = localizedDescriptions.Find(d => d.languageCode == languageCode);
        if(localized == null)
        {
            localized = localizedDescriptions.Find(d => d.languageCode == "en") ?? localizedDescriptions[0];
        }
        return localized.text;
    }
}
