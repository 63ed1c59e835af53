/// <summary>
/// Assigns difficulty codes; SuperEasy and Tutorial take 3 and 4, after Hard.
/// </summary>
public enum DifficultyLevel
{
    Easy        =  0,
    Medium      =  1,
    Hard        =  2,

    SuperEasy   =  3,
    Tutorial    = 4,


}
