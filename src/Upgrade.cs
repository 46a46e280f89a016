/*
 * A serializable record of an upgrade's name, cost, type and value, with the enum of upgrade
 * types.
 */
using UnityEngine;

[System.Serializable]
public class Upgrade
{
    public string upgradeName;
    public int cost;
    public UpgradeType upgradeType;
    public int upgradeValue;
}

public enum UpgradeType
{
    XpUpgrade,
    HealthUpgrade,
    ReloadUpgrade,
    ReloadSpeedUpgrade,
    DoubleXpUpgrade
}
