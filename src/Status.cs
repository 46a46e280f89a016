/// <summary>
/// A single state value, idle.
/// </summary>
public enum Status
{
    idle
}
