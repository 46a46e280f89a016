/// <summary>
/// Three weapon kinds, with values 0 to 2 in the order declared.
/// </summary>
public enum WeaponType
{
    Revolver,
    Shotgun,
    SubmachineGun
}
