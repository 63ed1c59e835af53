using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The leaderboard panel, messages and tournaments.</summary>
    public static partial class Scene1
    {
        static void BuildSocial(Ctx c)
        {
            var board = c.Panel<PanelLeaderboard>(UiPanelType.LeaderBoard, "LeaderBoard");
            board.uiManager = c.ui;
            Ui.Button(board.transform, board, "OnButtonClose");

            Ui.Obj("SocialMessageManager").AddComponent<SocialMessageManager>();
            Ui.Obj("TournamentManager").AddComponent<TournamentManager>();
        }
    }
}

namespace Start
{
    public static partial class Popups
    {
        static System.Collections.Generic.IEnumerable<BasePopup> SocialPopups() => new BasePopup[0];
    }

    public static partial class GameContent
    {
        /// <summary>The message templates.</summary>
        static void FillSocial(GameData data) { }
    }
}
