/// <summary>
/// Names the pooled effect and object kinds by explicit codes zero to nine.
/// </summary>
public enum PullType
{
    HumanBloodFx = 0,
    GroundCrackFx = 1,
    SmokeFx = 2,
    TextFx = 3,
    RandomMeat = 4,
    PlaneExplosion = 5,
    CarBigExplosion = 6,
    PlaneBigExplosion = 7,
    CarSmallExplosion = 8,
    Coin = 9,
}
