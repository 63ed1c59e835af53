/// <summary>
/// Empty payload passed when the achievements popup is opened.
/// </summary>
public class AchievementsPopupData
{
    public AchievementsPopupData()
    {

    }
}
