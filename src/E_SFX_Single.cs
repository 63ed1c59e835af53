/// <summary>
/// Names the single-shot sound effects by explicit codes 1 to 20. Since each code is set by hand,
/// reordering members keeps their stored values.
/// </summary>
public enum E_SFX_Single
{
    Tap             = 1,
    HitGround       = 2,
    Swipe           = 3,
    Land            = 4,
    Bite            = 5,
    PowerupOff      = 6,
    OnCollected     = 7,
    CounterLoop     = 8,
    HitUI           = 9,
    BrokenGlass     = 10,
    RocketLoop      = 11,
    GetHit          = 12,
    LifeAdded       = 13,
    Crack_1         = 14,
    Crack_2         = 15,
    NewHighScore    = 16,
    Woosh           = 17,
    AlarmLoop       = 18,
    RocketObstacle  = 19,
    Applause        = 20,
}
