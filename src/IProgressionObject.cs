/// <summary>
/// Takes a progression value together with the session time to apply it.
/// </summary>
public interface IProgressionObject
{
    void ApplyProgression(float progression, int sesionTime);
}
