/// <summary>
/// Names destructible object kinds by explicit codes one through five.
/// </summary>
public enum DestructibleType
{
    NpcHuman = 1,
    NpcPlaneSmall = 2,
    NpcBusA = 3,
    NpcPlaneBig = 4,
    NpcCarSmall = 5,
}
