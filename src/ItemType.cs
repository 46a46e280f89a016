/// <summary>
/// Shop item kinds; ShopManager uses the name as the PlayerPrefs key prefix.
/// </summary>
public enum ItemType
{
    Upgrade,
    Stand,
    Card
}
