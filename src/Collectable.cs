/// <summary>
/// Fixes the interaction type of every subclass to Collectable.
/// </summary>
public abstract class Collectable : BaseInteractiveObject
{
    public override InteractiveObjectType Type
    {
        get { return InteractiveObjectType.Collectable; }
        protected set { }
    }
}
