/// <summary>
/// Codes the tournament requests zero to four: get current, last finished, player, join, submit
/// score.
/// </summary>
public enum TournamentEvents
{
    _GET_CURRENT_TOURNAMENT         = 0,
    _GET_LAST_FINISHED_TOURNAMENT   = 1,
    _GET_PLAYER_TOURNAMENT          = 2,
    _JOIN_TO_TOURNAMENT             = 3,
    _SUBMIT_SCORE_TOURNAMENT        = 4,
}
