/*
 * Declares the analytics hooks the game reports through: game over with run totals, user
 * cancellation, player death by pattern name, Facebook, messaging, skin unlocks and tournaments.
 */
using UnityEngine;

public interface IAnalyticsAdapter 
{
   void OnGameOver(int coins, int distance, int score, int rageModeActivations, int boostActivations, int sesionTime);

    void OnSesionCanceledByUser(int sesionTime);

    void OnPlayerKilled(string patternName, int sesionTime);

    void TryToConnectFoFacebook();

    void SendFriendMesage();

    void OpenFriendMessage();

    void UnlockSkin(string skinID);

    void OpenTournamentWindow();

    void JoinTournament(bool succes);
}
