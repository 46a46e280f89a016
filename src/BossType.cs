/// <summary>
/// Six boss kinds, with values 0 to 5 in the order declared.
/// </summary>
public enum BossType
{
    IronMaiden,
    Firestarter,
    BulletForMyValentine,
    GunsNRoses,
    WantedDeadOrAlive,
    GhostRidersInTheSky
}
