/// <summary>
/// Receives the player's horizontal position whenever it is updated.
/// </summary>
public interface IPlayerMovementUpdate
{
    void OnPlayerPositionUpdated(float playerXPosition);
}
