/// <summary>
/// Placeholder ability whose activate, deactivate and deactivation hook do nothing, so base flags
/// stay untouched.
/// </summary>
public class EmptyAbility : BaseActiveAbility
{
    public override void Activate()
    {
    }

    public override void Deactivate()
    {
    }

    public override void OnDeactivated()
    {
    }
}
