/// <summary>
/// Nine enemy kinds; StageWorld makes one special enemy asset per value, and Witch is Foe's
/// default.
/// </summary>
public enum EnemyType
{
    Witch,
    Banjo,
    Miner,
    Saloon,
    Mini,
    Mailman,
    Boomer,
    OneArm,
    Tank
}
