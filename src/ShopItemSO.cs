using System.Collections.Generic;
using UnityEngine;
using static ShopItemSO;


[CreateAssetMenu(fileName = "Item Shop", menuName = "ScriptableObjects/New Item Shop", order = 4)]
public class ShopItemSO : ScriptableObject
{
    public Sprite itemImage;
    public string itemName;
    public int cost;
    public int tier;
    public ItemType itemType;
    public List<LocalizedText> localizedNames;

    /// <summary>
    /// Falls back first to "en", then to the first entry. If the list is empty, or has no match and
    /// no entries, indexing [0] throws.
    /// </summary>
    public string GetLocalizedName(string languageCode)
    {
        // Buscar el texto localizado para el idioma especificado
        LocalizedText localizedName = localizedNames.Find(n => n.languageCode == languageCode);

        // Si se encuentra el texto localizado, devolverlo
        if (localizedName != null)
            return localizedName.text;

        // Si no se encuentra, devolver el texto predeterminado en inglés o el primero disponible
        localizedName = localizedNames.Find(n => n.languageCode == "en") ?? localizedNames[0];

        return localizedName.text;
    }
}
