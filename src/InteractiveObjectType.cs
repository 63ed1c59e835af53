/// <summary>
/// Implicit values 0 to 3; inserting a member renumbers every member after it.
/// </summary>
public enum InteractiveObjectType
{
    Obstacle,
    Collectable,
    Destructible,
    DebugPatternInfo,
}
