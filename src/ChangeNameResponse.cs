/// <summary>
/// Result of a display name change; success defaults to true.
/// </summary>
public class ChangeNameResponse
{
    public string displayName;
    public string errorMessage;
    public bool success = true;
}
