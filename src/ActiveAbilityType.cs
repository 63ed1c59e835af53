/// <summary>
/// Names the active abilities by fixed integer codes, zero through nine.
/// </summary>
public enum ActiveAbilityType
{

    EquipGrabber = 0,
    AtomicBreath = 1,
    FrozenBreath = 2,
    FireBall = 3,
    PartyBlast = 4,
    RainbowBlast = 5,
    Frenzy = 6,
    GoldenBullet = 7,
    Winner = 8,
    SquashRacket = 9,

}
