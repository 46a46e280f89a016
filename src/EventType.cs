/// <summary>
/// A single event kind, BossFight, on which ManagerSound switches music and ambience.
/// </summary>
public enum EventType
{
    BossFight
}
