/// <summary>
/// Player movement states with implicit values zero to three, Killed last.
/// </summary>
public enum PlayerStatus
{
    Slide,
    Run,
    Jump,
    Killed
}
