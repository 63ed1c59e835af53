/// <summary>
/// Result of a token or device login; success defaults to true.
/// </summary>
public class LoginResponse
{
    public string displayName;
    public string userId;
    public bool newPlayer;
    public string errorMessage;
    public bool success = true;
}
