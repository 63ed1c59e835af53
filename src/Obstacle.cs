/// <summary>
/// Fixes the interaction type of every subclass to Obstacle.
/// </summary>
public abstract class Obstacle : BaseInteractiveObject
{
    public override InteractiveObjectType Type
    {
        get { return InteractiveObjectType.Obstacle; }
        protected set { }
    }

}
