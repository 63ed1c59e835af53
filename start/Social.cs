using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The leaderboard panel, the menu's tournament button, the message badges and the social managers.</summary>
    public static partial class Scene1
    {
        static void BuildSocial(Ctx c)
        {
            var board = c.Panel<PanelLeaderboard>(UiPanelType.LeaderBoard, "LeaderBoard");
            board.uiManager = c.ui;
            board.categories.Add(Tab(board, "GLOBAL", "Global"));
            board.categories.Add(Tab(board, "FRIENDS", "Friends"));
            board.globalIndicator = Ui.Text(board.categories[0].body.transform, "Loading", "Loading...").gameObject;
            var friends = board.categories[1].body.transform;
            board.friendIndicator = Ui.Text(friends, "Loading", "Loading...").gameObject;
            board.guestModeInfo = Ui.Text(friends, "GuestInfo", "Connect with Facebook to see your friends' scores.").gameObject;
            Ui.Button(board.guestModeInfo.transform, board, "OnButtonConnect");
            board.inviteFriendsBtn = Ui.Button(friends, board, "OnButtonInvireFriends").gameObject;
            board.listEntryPrefab = Ui.Prefab(LeaderboardRow);
            board.entrySeperatorPrefab = Ui.Prefab(() => Ui.Text(Ui.Obj("Separator").transform, "Gap", "...").transform.parent.gameObject);
            Ui.Button(board.transform, board, "OnButtonClose");

            // TournamentManager finds the button on the menu to show the leader's picture.
            var menu = (PanelInit)c.views[UiPanelType.InitScreen];
            var tournament = Ui.Button(menu.transform, menu, "OnButtonTournament").gameObject.AddComponent<TournamentButton>();
            tournament.userImage = Ui.Add<RawImage>("Leader", tournament.transform);

            var messages = Ui.Obj("SocialMessageManager").AddComponent<SocialMessageManager>();
            messages.messageCountLabels = new List<LabelCounter>
            {
                Badge(menu.transform.Find("OnButtonOthers")),
                Badge(c.views[UiPanelType.Others].transform.Find("OnButtonInbox"))
            };
            Ui.Obj("TournamentManager").AddComponent<TournamentManager>();
        }

        /// <summary>A tab: its button (ShowCategory:ID, disabled while selected) and its body with the list.</summary>
        static CategoryTab Tab(PanelLeaderboard board, string id, string label)
        {
            var btn = Ui.Button(board.transform, board, "ShowCategory", id);
            var body = Ui.Obj(label, board.transform);
            return new CategoryTab
            {
                id = id, body = body, btn = btn, btnImage = btn.GetComponent<Image>(), btnText = Ui.Text(btn.transform, "Label", label),
                listContainer = Ui.Obj("List", body.transform).transform,
                imageSelected = Color.white, imageUnselected = Color.green, textSelected = Color.green, textUnselected = Color.white
            };
        }

        static GameObject LeaderboardRow()
        {
            var e = Ui.Add<UiLeaderboardEntry>("Entry", null);
            var t = e.transform;
            e.crownIcon = Ui.Image(t, "Crown");
            e.crownIcon.enabled = false;
            e.crownSprites = new[] { Ui.Sprite("crown_1"), Ui.Sprite("crown_2"), Ui.Sprite("crown_3") };
            e.indexLabel = Ui.Text(t, "Rank");
            e.playerName = Ui.Text(t, "Name");
            e.scoreLabel = Ui.Text(t, "Score");
            e.profilePicture = Ui.Add<RawImage>("Picture", t);
            e.meIndicator = Ui.Text(t, "Me", "You").gameObject;
            e.meIndicator.SetActive(false);
            return e.gameObject;
        }

        /// <summary>A message count badge on a button.</summary>
        static LabelCounter Badge(Transform button)
        {
            var g = new GameObject("Badge", typeof(RectTransform));
            g.transform.SetParent(button, false);
            var badge = g.AddComponent<LabelCounter>();
            badge.rectTransform = (RectTransform)g.transform;
            badge.countText = Ui.Text(g.transform, "Messages");
            return badge;
        }
    }

    public static partial class Popups
    {
        static IEnumerable<BasePopup> SocialPopups() => new BasePopup[]
        {
            Tournament(), JoinTournament(), TournamentWinner(), Achievements(), SocialPopup<LikeUsOnFbPopup>(PopupType.LikeUsOnFbBonus,
                "Like our page and get 10 tokens!", "OnButtonLike", "OnBtnClose"),
            SocialPopup<FbLoginBonusPopup>(PopupType.FbLoginBonusPopup, "Connect with Facebook: get 1000 coins and 5 tokens and play with your friends.",
                "OnButtonConnect", "OnBtnClose"),
            ClaimCoupon(), Inbox(), OpenMessage(), SendMessage()
        };

        /// <summary>A popup with a text and buttons calling its methods.</summary>
        static T SocialPopup<T>(PopupType type, string body, params string[] methods) where T : BasePopup
        {
            var p = Ui.Popup<T>(type);
            Ui.Text(p.transform, "Body", body);
            foreach (string m in methods) Ui.Button(p.transform, p, m);
            return p;
        }

        static BasePopup Tournament()
        {
            var p = Ui.Popup<TournamentPopup>(PopupType.TournamentPopup);
            var t = p.transform;
            Ui.Text(t, "Title", "Daily tournament");
            Ui.Set(p, "awardCoinsLabel", Ui.Text(Ui.Obj("AwardCoins", t).transform, "Coins"));
            Ui.Set(p, "awardTokensLabel", Ui.Text(Ui.Obj("AwardTokens", t).transform, "Tokens"));
            Ui.Set(p, "timerLabel", Ui.Text(t, "TimeLeft"));
            var join = Ui.Button(t, p, "OnBtnJoin");
            Ui.Set(p, "joinButton", join);
            Ui.Set(p, "feeLabel", Ui.Text(join.transform, "Fee"));
            Ui.Set(p, "listContainer", Ui.Obj("Players", t).transform);
            Ui.Set(p, "listItemPrefab", PlayerRow());
            Ui.Set(p, "progressIndicator", Ui.Text(t, "Loading", "Loading...").gameObject);
            Ui.Set(p, "advertisementContainer", Ui.Text(t, "JoinInfo", "Join and play for the prize!").transform);
            Ui.Set(p, "evenPlayerListItemBackground", Color.white);
            Ui.Set(p, "oddPlayerListItemBackground", Color.green);
            Ui.Set(p, "finishedLabel", Ui.Text(t, "Finished", "The tournament is over.").transform);
            Ui.Set(p, "calculatingWinnerButton", Ui.Button(t, null, "OnClickCalculatingWinnerButton"));
            Ui.Button(t, p, "OnBtnShowLastWinner");
            Ui.Button(t, p, "OnBtnClose");
            return p;
        }

        static TournamentPlayerItem PlayerRow()
        {
            var row = Ui.Add<TournamentPlayerItem>("Player", null);
            var t = row.transform;
            row.gameObject.AddComponent<Image>();
            Ui.Set(row, "meColor", Color.green);
            Ui.Set(row, "gap", Ui.Image(t, "Gap"));
            row.indexLabel = Ui.Text(t, "Rank");
            row.playerName = Ui.Text(t, "Name");
            row.scoreLabel = Ui.Text(t, "Score");
            row.profilePicture = Ui.Add<RawImage>("Picture", Ui.Obj("Avatar", t).transform);
            return row;
        }

        static BasePopup JoinTournament()
        {
            var p = Ui.Popup<JoinTournamentPopup>(PopupType.JoinTournamentPopup);
            Ui.Text(p.transform, "Body", "Join today's tournament?");
            var join = Ui.Button(p.transform, p, "OnBtnJoin");
            Ui.Text(join.transform, "Label", "Join for {0} tokens");
            Ui.Set(p, "joinButton", join);
            Ui.Button(p.transform, p, "OnBtnCancel");
            Ui.Button(p.transform, p, "OnBtnClose");
            return p;
        }

        static BasePopup TournamentWinner()
        {
            var p = Ui.Popup<TournamentWinnerPopup>(PopupType.TournamentWinnerPopup);
            var t = p.transform;
            Ui.Text(t, "Title", "The last tournament's winner");
            p.loadingIndicator = Ui.Text(t, "Loading", "Loading...").gameObject;
            p.winerDetails = Ui.Obj("Winner", t);
            p.winerDetails.SetActive(false);
            p.winnerNameLabel = Ui.Text(p.winerDetails.transform, "Name");
            p.winnerScoreLabel = Ui.Text(p.winerDetails.transform, "Score");
            p.winnerAwatar = Ui.Add<RawImage>("Picture", p.winerDetails.transform);
            p.tapToCloseButton = Ui.Button(t, p, "OnButtonHide").gameObject;
            p.tapToCloseButton.SetActive(false);
            return p;
        }

        static BasePopup Achievements()
        {
            var p = Ui.Popup<AchievementsPopup>(PopupType.Achievements);
            Ui.Text(p.transform, "Title", "Achievements");
            p.container = Ui.Obj("List", p.transform).transform;
            var row = Ui.Add<AchievementEntry>("Achievement", null);
            var t = row.transform;
            row.taskLabel = Ui.Text(t, "Task");
            row.rewardLabel = Ui.Text(t, "Reward");
            row.completeLabel = Ui.Text(t, "Progress");
            row.doneLabel = Ui.Text(t, "Done", "Done!");
            row.claimButton = Ui.Button(t, row, "OnButtonClaim").gameObject;
            p.entryPrefab = row.gameObject;
            Ui.Button(p.transform, p, "OnButtonClose");
            return p;
        }

        static BasePopup ClaimCoupon()
        {
            var p = SocialPopup<ClaimCouponPopup>(PopupType.ClaimCoupon, "Enter a promo code", "OnBtnClaim", "OnBtnClose");
            p.inputField = Ui.Input(p.transform, "CouponInput");
            return p;
        }

        static BasePopup Inbox()
        {
            var p = Ui.Popup<InboxPopup>(PopupType.Inbox);
            Ui.Text(p.transform, "Title", "Inbox");
            p.messageContainer = Ui.Obj("Messages", p.transform).transform;
            p.noMessagesLabel = Ui.Text(p.transform, "NoMessages", "No messages.").gameObject;
            var row = Ui.Add<UiMessageEntry>("Message", null);
            row.iconAnimator = Ui.Add<Animator>("Icon", row.transform);
            Ui.Text(row.transform, "Label", "New message");
            Ui.Button(row.transform, row, "OnButtonOpen");
            p.messageEntryPrefab = row.gameObject;
            Ui.Button(p.transform, p, "OnButtonClose");
            return p;
        }

        static BasePopup OpenMessage()
        {
            var p = Ui.Popup<OpenMessagePopup>(PopupType.OpenMessage);
            p.titleLabel = Ui.Text(p.transform, "From");
            p.messageTemplateContainer = Ui.Obj("Message", p.transform).transform;
            p.infoLabel = Ui.Text(p.transform, "Info");
            Ui.Button(p.transform, p, "OnButtonClose");
            return p;
        }

        static BasePopup SendMessage()
        {
            var p = SocialPopup<SendMessagePopup>(PopupType.SendMessage, "Send a message", "OnShowPrevoius", "OnShowNext", "OnButtonSend", "OnButtonClose");
            p.previewContainer = Ui.Obj("Preview", p.transform).transform;
            return p;
        }
    }

    public static partial class GameContent
    {
        /// <summary>The message templates, one per SocialMessageTemplateType.</summary>
        static void FillSocial(GameData data)
        {
            data.availableMessageTemplates = Ui.Prefab(() => new List<MessageTemplate>
            {
                MessageTemplate(SocialMessageTemplateType.Default, "Beat my score!"),
                MessageTemplate(SocialMessageTemplateType.Standard_A, "Can you top this?"),
                MessageTemplate(SocialMessageTemplateType.Standard_B, "Catch me if you can!")
            });
        }

        static MessageTemplate MessageTemplate(SocialMessageTemplateType type, string title)
        {
            var m = Ui.Add<MessageTemplate>("Template" + type, null);
            m.templateType = type;
            Ui.Text(m.transform, "Title", title);
            m.scoreLabel = Ui.Text(m.transform, "Score");
            return m;
        }
    }
}
