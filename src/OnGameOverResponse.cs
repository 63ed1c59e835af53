/// <summary>
/// Result of the game over request, holding the updated coin and token totals.
/// </summary>
[System.Serializable]
public class OnGameOverResponse
{
  public bool success;
  public int CurrentCoins;
  public int CurrentTokens;
}
