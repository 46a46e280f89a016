/*
 * Builds a table in ItemShop that maps display names to prefixed asset keys, four stands and one
 * card; the table is local to that call.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using TMPro;

public class ItemShopController : MonoBehaviour
{
    void ItemShop()
    {
        Dictionary<string,string> stands = new Dictionary<string, string>();
        stands.Add("Dragon Zeppelin", "Stand_DragonZeppelin");
        stands.Add("Thunder Rose", "Stand_ThunderRose");
        stands.Add("Pheonix Riffs", "Stand_PheonixRiffs");
        stands.Add("Shadow Whisper", "Stand_ShadowWhisper");
        stands.Add("Fire Bullet", "Card_FireBullet");
    }  
}
