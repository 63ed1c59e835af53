/// <summary>
/// Lists tournament names; daily is the only one, coded zero.
/// </summary>
public enum TournamentNames
{
    daily = 0,
}
