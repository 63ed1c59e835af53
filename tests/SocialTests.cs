/*
 * Tests of the leaderboard, tournament, friend and like bonuses, promo codes and messages. They
 * act through popups, `BackendController` calls and GameSparks requests sent directly. `Submit`
 * posts a run's score as game over does, and `OpenTournament` creates the tournament popup
 * directly. `SecondsLeft` moves the server clock through `GameSparksServer.ClockShift`, which
 * later `Begin` and login calls also read. A second device is made by pointing `GAME_SERVER_DIR`
 * at the first player's data folder and `GAME_DATA_DIR` at a new one.
 */
using System;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Leaderboards, tournaments, achievements, bonuses, promo codes and messages (J14, J15, J17, J18, J20, J21).</summary>
    public class SocialTests : SceneTest
    {
        /// <summary>A run's result, through the call the game-over panel makes.</summary>
        void Submit(int score)
        {
            // The reply is ignored, and the half-second wait lets it arrive before the next step.
            BackendController.Instance.OnGameOverRequest(10, 0, score, r => { });
            Do("wait 0.5");
        }

        /// <summary>Opens the tournament popup as the menu's button does for Facebook players (guests get the login popup).</summary>
        void OpenTournament(string wait = "wait 1")
        {
            // This skips the menu button, which sends guests to the login popup.
            PopupManager.Instance.CreatePopup(PopupType.TournamentPopup, new TournamentPopupData());
            Do(wait);
        }

        /// <summary>Sets the server's clock so that the daily tournament has that many seconds left.</summary>
        static void SecondsLeft(int left)
        {
            var now = DateTimeOffset.UtcNow;
            long s = now.ToUnixTimeSeconds();
            // The shift assumes the tournament ends when Unix seconds reach a multiple of 86400.
            // Example: s % 86400 = 80000 and left = 3662 give a shift of 6400 − 3662 = 2738 s.
            // Subtracting the current milliseconds lands the shifted clock on a whole second.
            GameSparksServer.ClockShift = TimeSpan.FromSeconds(86400 - s % 86400 - left) - TimeSpan.FromMilliseconds(now.Millisecond);
        }

        [Fact]
        public void LeaderboardRanksThePlayersOfOneServerByTheirRuns()
        {
            LoginAsGuest();
            Submit(1234);
            // A first score counts as a new high score.
            Assert.Contains("InfoLabel: New high score: 1234!", Screen);

            // Ann's phone, with its own data, on the same server.
            string server = Application.persistentDataPath, ann = server + "-ann";
            // The second device shares the first one's server folder but keeps its own data.
            Environment.SetEnvironmentVariable("GAME_SERVER_DIR", server);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", ann);
            try
            {
                // `Begin` reads the changed variables, so the new start is the second player's
                // device.
                game.Begin();
                LoginAsGuest("Ann");
                Submit(2000);
                Do("press OnButtonLeaderboard", "wait 1");
                // The two players are ranked by score, and the row for this device is marked "Me".
                Assert.Matches(@"Rank: 1\s+Name: Ann\s+Score: 2000\s+Me: You\s+Rank: 2\s+Name: Rex\s+Score: 1234\s+\[", Screen);
            }
            finally
            {
                // The `finally` clears the shared-server setting and deletes the second data
                // folder even if an assert fails.
                Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
                System.IO.Directory.Delete(ann, true);
            }
            // Guests get no friends list, only the invitation to connect.
            Do("press ShowCategory:FRIENDS");
            Assert.DoesNotContain("Loading", Screen);
            Do("press OnButtonConnect", "wait 0.5");
            Assert.Contains("popup FbLoginBonusPopup", Screen);

            // A Facebook player is offered the invitation instead.
            GameData.IS_CONNECTED_TO_FACBOOK = true;
            // The leaderboard is reopened after the flag is set, so the friends tab is built for a
            // connected player.
            Do("press OnBtnClose", "wait 0.5", "press OnButtonClose", "wait 0.5", "press OnButtonLeaderboard", "wait 1", "press ShowCategory:FRIENDS");
            Assert.Contains("[OnButtonInvireFriends]", Screen);
        }

        [Fact]
        public void APlayerBelowTheTopTwentyComesAfterAGap()
        {
            for (int i = 1; i <= 21; i++)
            {
                // Each connect with a new token makes another player, who is named P1 to P21 and
                // scores 101 to 121; `Send(null)` passes no callback.
                new FacebookConnectRequest().SetAccessToken("fb" + i).Send(null);
                new ChangeUserDetailsRequest().SetDisplayName("P" + i).Send(null);
                new LogEventRequest().SetEventKey("SUBMIT_SCORE").SetEventAttribute("_SCORE", 100 + i).Send(null);
            }
            LoginAsGuest();
            Submit(50);
            Do("press OnButtonLeaderboard", "wait 1");
            string screen = Screen;
            // P21 with 121 leads, and P2 with 102 is 20th.
            Assert.Matches(@"Rank: 1\s+Name: P21\s+Score: 121", screen);
            // P1 (101) at rank 21 is not shown; a gap row separates the top 20 from the player's
            // own rank 22 with 50.
            Assert.Matches(@"Rank: 20\s+Name: P2\s+Score: 102\s+Gap: \.\.\.\s+Rank: 22\s+Name: Rex\s+Score: 50\s+Me: You", screen);
            Assert.DoesNotContain("Rank: 21", screen);
        }

        [Fact]
        public void JoiningTheTournamentTakesTheFeeAndListsThePlayer()
        {
            LoginAsGuest();
            Do("press OnButtonTournament", "wait 0.5");
            // A guest pressing the tournament button gets the login bonus popup.
            Assert.Contains("popup FbLoginBonusPopup", Screen);
            Do("press OnBtnClose", "wait 0.5");

            // Tokens go from 30 to 5, below the 10-token fee.
            BackendController.Instance.ConsumeCurrency(0, 25);
            OpenTournament();
            string screen = Screen;
            foreach (string text in new[] { "Coins: x 10000", "Tokens: x 100", "Fee: x 10", "TimeLeft: 0d " })
                Assert.Contains(text, screen);
            // The first Join press shows the fee, and the second tries to pay it and is refused.
            Do("press OnBtnJoin", "wait 0.5");
            Assert.Contains("Label: Join for 10 tokens", Screen);
            Do("press OnBtnJoin", "wait 0.5");
            Assert.Contains("InfoLabel: Not enough tokens.", Screen);

            // Tokens go back to 30, so joining takes them to 20.
            BackendController.Instance.AddCurrency(0, 25);
            Do("wait 3", "press OnBtnJoin", "wait 1");
            Assert.Contains("InfoLabel: You joined the tournament!", Screen);
            Assert.DoesNotContain("TournamentPopup", Screen);
            Assert.Equal(20, GameData.Instance.GetCurrency("_TOKENS"));

            OpenTournament();
            // The joined player is listed with score 0, the join button is gone, and the cached
            // leader is this player.
            Assert.Matches(@"Rank: 1\s+Name: Rex\s+Score: 0", Screen);
            Assert.DoesNotContain("OnBtnJoin", Screen);
            Assert.Equal("Rex", TournamentManager.Instance.GetCachedLeader().userName);
        }

        [Fact]
        public void TheTournamentCountsItsTimeLeftDownToTheEnd()
        {
            LoginAsGuest();
            SecondsLeft(3662);
            OpenTournament("wait 0.5");
            // 3662 s is 1 h 1 min 2 s; the pattern allows for the seconds that tick away before
            // the screen is read.
            Assert.Matches(@"TimeLeft: 0d 01:01:0[01]", Screen);
            Assert.Contains("[OnBtnJoin]", Screen);
            Do("press OnBtnClose", "wait 0.5");

            SecondsLeft(2);
            // With 2 s left and a 3 s wait, the countdown stops at zero and the join button is
            // hidden.
            OpenTournament("wait 3");
            string screen = Screen;
            Assert.Contains("TimeLeft: 0d 00:00:00", screen);
            Assert.Contains("Finished: The tournament is over.", screen);
            Assert.DoesNotContain("OnBtnJoin", screen);
            // While the winner is being worked out, the button only shows a notice.
            Do("press OnClickCalculatingWinnerButton");
            Assert.Contains("InfoLabel: The results will be ready soon.", Screen);
        }

        [Fact]
        public void TheWinnerOfTheJoinedTournamentIsShownAtTheNextStart()
        {
            LoginAsGuest();
            OpenTournament();
            // Two presses are made, one to show the fee and one to join, and then a score of 777
            // is posted.
            Do("press OnBtnJoin", "wait 0.5", "press OnBtnJoin", "wait 1");
            Submit(777);

            game.Begin();
            // Shifting the server clock by a day makes the joined tournament finished at the next
            // login.
            GameSparksServer.ClockShift = TimeSpan.FromDays(1);
            Do("wait 2", "press OnButtonDeviceLogIn", "wait 3");
            Assert.Matches(@"popup TournamentWinnerPopup[^\n]*\n.*\n  Name: Rex", Screen);
            Assert.Equal("Rex", GameData.Instance.lastTournamentWinner.userName);
            Assert.Equal(777, GameData.Instance.lastTournamentWinner._SCORE);
            // The prize is in the totals of the same start.
            Assert.Contains("Coins: 12010\n  Tokens: 120", Screen);
            Assert.True(UnityEngine.Object.FindObjectOfType<PanelInit>().tournamentWinerIndicator.activeSelf);
            // After the win is shown, the player is no longer entered in any tournament.
            Assert.Equal("", TournamentManager.Instance.GetUserTournamentId());
        }

        [Fact]
        public void GuestsSeeFriendBonusesButCannotClaimThem()
        {
            LoginAsGuest();
            Do("press OnButtonAchievements", "wait 0.5");
            string screen = Screen;
            // Guests see each friend task's reward and progress but get no claim button.
            Assert.Matches(@"Task: Play with 1 friend\s+Reward: 5\s+Progress: 0/1", screen);
            Assert.Matches(@"Task: Play with 100 friends\s+Reward: 150\s+Progress: 0/100", screen);
            Assert.DoesNotContain("[OnButtonClaim]", screen);
        }

        [Fact]
        public void AFriendBonusNeedsFacebookAndAClaimedOneShowsDone()
        {
            LoginAsGuest();
            FacebookHelper.Instance.friendsAmount = 5;
            // Five friends make no bonus claimable while the player is not connected.
            Assert.DoesNotContain(GameData.Instance.facebookBonuses.friends, f => f.CanBeClaimed);
            // As the row's claim button does.
            Do("press OnButtonAchievements", "wait 0.5");
            // This calls the claim directly, as the row's button would; the callback must report
            // success.
            UnityEngine.Object.FindObjectOfType<AchievementsPopup>().ClaimReward("bonus_1_friends", ok => Assert.True(ok));
            Do("wait 0.5", "press OnButtonClose", "wait 0.5", "press OnButtonAchievements", "wait 0.5");
            // Reopening the popup shows the claimed task as done.
            Assert.Matches(@"Task: Play with 1 friend\s+Reward: 5\s+Done: Done!\s+Task", Screen);
            // Tokens: 30 + 5 reward = 35.
            Assert.Equal(35, GameData.Instance.GetCurrency("_TOKENS"));
        }

        [Fact]
        public void TheLikeUsBonusOpensThePageAndPaysOnce()
        {
            LoginAsGuest();
            Do("press OnButtonLikeUsOnFbGetFreeCoins", "wait 0.5", "press OnButtonLike", "wait 1");
            // Liking opens the page and pays 10 tokens (30 → 40), then the button is hidden.
            Assert.True(Logged("open url: https://www.facebook.com/example-game-page/"));
            Assert.Contains("Tokens: 40", Screen);
            Assert.DoesNotContain("OnButtonLikeUsOnFbGetFreeCoins", Screen);

            // A new start keeps the button hidden; a second like, through the button's own call, pays nothing.
            game.Begin();
            Do("wait 2", "press OnButtonDeviceLogIn", "wait 3");
            Assert.DoesNotContain("OnButtonLikeUsOnFbGetFreeCoins", Screen);
            // This calls the button's method directly, since the button is no longer shown.
            UnityEngine.Object.FindObjectOfType<PanelInit>().OnButtonLikeUsOnFbGetFreeCoins();
            Do("wait 0.5", "press OnButtonLike", "wait 1");
            // A second like leaves tokens at 40.
            Assert.Contains("Tokens: 40", Screen);
            Assert.Equal(40, GameData.Instance.GetCurrency("_TOKENS"));
        }

        [Fact]
        public void OthersOpenTheAddressesAndAPromoCodePaysOnce()
        {
            LoginAsGuest();
            // Each of the three buttons logs the page it opens.
            Do("press OnButtonOthers", "wait 0.5", "press OnButtonSandboxShop", "press OnButtonWelneVel", "press OnButtonFbPage");
            foreach (string url in new[] { "https://shop.studio.example/password", "https://studio.example", "https://www.facebook.com/examplegamepage/" })
                Assert.True(Logged("open url: " + url));
            Do("press OnButtonInbox", "wait 0.5");
            Assert.Contains("NoMessages: No messages.", Screen);

            // A first use of WELCOME adds 1000 coins (2000 → 3000).
            Do("press OnButtonClose", "wait 0.5", "press OnButtonPromoCode", "wait 0.5", "type CouponInput WELCOME", "press OnBtnClaim", "wait 0.5");
            Assert.Contains("InfoLabel: Code accepted!", Screen);
            Assert.Contains("Coins: 3000", Screen);
            foreach (string code in new[] { "WELCOME", "NOPE" })
            {
                // The wait before each retry gives the previous popup time to close. A reused code
                // and an unknown code are both refused, and the popup stays open.
                Do("wait 2.5", "press OnButtonPromoCode", "wait 0.5", "type CouponInput " + code, "press OnBtnClaim", "wait 0.5");
                Assert.Contains("InfoLabel: This code is not valid.", Screen);
                Assert.Contains("popup ClaimCouponPopup", Screen);
                Do("press OnBtnClose", "wait 0.5");
            }
            // Neither refusal changed the coins.
            Assert.Equal(3000, GameData.Instance.GetCurrency("_COINS"));
        }

        [Fact]
        public void AHighScoreMessageLandsInTheInboxAndIsRemoved()
        {
            LoginAsGuest();
            Submit(1500);
            // The game-over friend row opens this popup for a Facebook friend the player beat; the
            // guest has no friends row, so the player is its own receiver here.
            bool? sent = null;
            // An entry with the player's own id makes the player the receiver.
            var me = new LeaderboardEntry { userId = GameData.Instance.userProfileData.GSid };
            PopupManager.Instance.CreatePopup(PopupType.SendMessage, new SendMessagePopupData(me, "1500", ok => sent = ok));
            Do("wait 0.5");
            Assert.Matches(@"Title: Beat my score!\s+Score: 1500", Screen);
            // `OnShowNext` moves on from the title screen to the send button.
            Do("press OnShowNext", "wait 0.1", "press OnButtonSend", "wait 0.5");
            Assert.True(sent);
            // Because the player is also the receiver, the notice and the count of 1 appear at
            // once.
            Assert.Contains("InfoLabel: You have a new message!", Screen);
            Assert.Contains("Messages: 1", Screen);

            Do("press OnButtonOthers", "wait 0.5", "press OnButtonInbox", "wait 0.5", "press OnButtonOpen", "wait 0.5");
            // The opened message shows the sender, a title and the score.
            Assert.Matches(@"From: Rex\s+Title: Can you top this\?\s+Score: 1500", Screen);
            Do("press OnButtonClose", "wait 0.5", "press OnButtonClose", "wait 0.5");
            // A message that has been read is removed, so the count drops to 0.
            Assert.Contains("Messages: 0", Screen);
            // Starting at −1 makes the check fail if the callback never ran; the server must also
            // report no messages.
            int left = -1;
            BackendController.Instance.GetSocialMesages(20, 0, r => left = r.messages.Count);
            Do("wait 0.1");
            Assert.Equal(0, left);
        }
    }
}
