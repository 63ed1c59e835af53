/*
 * Serializable leaderboard result holding a list of ranked entries, each with a score, rank, user
 * identity and optional external IDs.
 */
using System.Collections.Generic;

[System.Serializable]
public class GetLeaderBoardDataResponse
{
    public bool success;
    public List<LeaderboardEntry> leaderboard = new List<LeaderboardEntry>();
}

[System.Serializable]
public class LeaderboardEntry
{
    public string userId;
    public int _SCORE;
    public string when;
    public object city;
    public string country;
    public string userName;
    public ExternalIds externalIds;
    public int rank;
}

[System.Serializable]
public class ExternalIds
{
    public string FB;
}
