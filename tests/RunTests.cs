/*
 * Covers a whole run: scoring, jumping and sliding, death, revive, game over, pause, the tutorial,
 * the speed curve and the placing of level blocks. RunTest adds to SceneTest the helpers every run
 * test uses; its static properties look the player and components up again on each read, so they
 * still find them after the scene reloads. A run starts by logging in and breaking the lab glass
 * with three presses, and tests that go back to the menu break it again to start the next run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>A player in the game scene, with what a run's tests look at.</summary>
    public abstract class RunTest : SceneTest
    {
        /// <summary>
        /// Returns the first active object of the type, or null when there is none.
        /// </summary>
        protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
        /// <summary>
        /// The player is found by tag on every read. X follows this container along the run, while
        /// Y is the child named Player, whose height changes with jumps and slides.
        /// </summary>
        protected static Transform Player => GameObject.FindGameObjectWithTag("PlayerContainer").transform;
        protected static float X => Player.position.x;
        protected static float Y => Player.Find("Player").position.y;
        protected static PlayerSesionStats Stats => Find<PlayerSesionStats>();

        /// <summary>Logs in (a returning player has done the tutorial) and breaks the lab glass.</summary>
        protected void StartRun(bool tutorialDone = true)
        {
            // Passing false leaves the stored flag as it is; it does not clear it.
            if (tutorialDone) PlayerPrefs.SetInt("isTutorial2Done", 1);
            LoginAsGuest();
            BreakGlass();
        }

        /// <summary>Without boosts the run wins no mystery box, whose popup game over would open first.</summary>
        protected static void NoMysteryBoxes() => GameData.Instance.currentBalance.chanceToGetRandomBoost = 0;

        protected void BreakGlass() => Do("press OnClickOnGlass", "press OnClickOnGlass", "press OnClickOnGlass");

        /// <summary>Runs until the screen shows the text, and returns the screen.</summary>
        protected string WaitFor(string text, float seconds = 40)
        {
            // Polls every 0.25 s of game time, 160 polls for the default 40 s, and fails when the
            // text never shows.
            for (float t = 0; t < seconds && !Screen.Contains(text); t += 0.25f) Do("wait 0.25");
            Assert.Contains(text, Screen);
            return Screen;
        }

        /// <summary>
        /// Reads the first "label: digits" match, so "Coins: 12" gives 12; a missing label leaves
        /// the group empty and int.Parse throws.
        /// </summary>
        protected static int Number(string screen, string label) => int.Parse(Regex.Match(screen, label + ": (\\d+)").Groups[1].Value);

        /// <summary>Puts a copy of one of the scene's prefabs on the run's line, ahead of the player.</summary>
        protected static GameObject Put(GameObject prefab, float ahead, float y = 1) =>
            Object.Instantiate(prefab, new Vector3(X + ahead, y, 0), Quaternion.identity);
    }

    public class RunTests : RunTest
    {
        [Fact]
        public void RunScoresCoinsJumpsSlidesAndDiesOnAnObstacle()
        {
            StartRun();
            // Nine seconds of running give a score between 80 and 200 and at least one coin.
            string screen = Do("wait 9", "screen");
            Assert.Contains("PanelInGame (InGame)", screen);
            Assert.InRange(Number(screen, "Score"), 80, 200);
            Assert.True(Number(screen, "Coins") > 0);
            Assert.Contains(Debug.History, l => l.StartsWith("sound: ") && l.Contains("oin_1"));

            Do("swipe up");
            // A swipe up lifts the player above 1.5 at once; a swipe down in the air brings them
            // to the ground within 0.3 s.
            Assert.True(Y > 1.5f);
            Do("swipe down", "wait 0.3");
            Assert.Equal(0, Y, 1);
            Assert.True(Logged("haptic: impact Light"), "a slide in the air smashes the ground");

            // Without steering the player hits an obstacle of the Easy pattern, and the revive
            // popup stops time.
            screen = WaitFor("popup RevivePopup");
            Assert.True(Logged("analytics: OnPlayerKilled patternName=Easy"));
            Assert.Equal(0, Time.timeScale);

            // Closing the app in a run tells analytics the session was cancelled.
            Do("quit");
            Assert.True(game.Ended);
            Assert.True(Logged("analytics: OnSesionCanceledByUser"));
        }

        [Fact]
        public void ReviveWithTokensGoesOnAndCostsDoubleTheNextTime()
        {
            StartRun();
            NoMysteryBoxes();
            string screen = WaitFor("popup RevivePopup");
            // The first revive costs 1 of the 30 tokens, or 0.49 USD by in-app purchase.
            Assert.Contains("Tokens: You have 30 tokens", screen);
            Assert.Contains("Cost: 1", screen);
            Assert.Contains("Price: 0.49 USD", screen);
            float x = X;
            Do("wait 0.2", "press OnButtonRevive", "wait 2");
            // After the revive the run goes on, more than 10 units in 2 s, and the tokens drop to
            // 29.
            Assert.True(X > x + 10);
            Assert.Equal(29, GameData.Instance.GetCurrency("_TOKENS"));

            screen = WaitFor("popup RevivePopup");
            Assert.Contains("You have 29 tokens", screen);
            // The second death doubles the cost to 2.
            Assert.Contains("Cost: 2", screen);
            // The purchase answers unpaid: the popup stays, without its timer, until cancelled.
            Do("wait 0.2", "press OnButtonReviveWithIAP", "wait 4");
            Assert.True(Logged("store: purchase of revive_item unpaid"));
            Assert.Contains("popup RevivePopup", Screen);
            Do("press OnButtonCancelRevive", "wait 1");
            Assert.Contains("PanelGameOver (GameOver)", Screen);
            Do("wait 2");
            // The unpaid purchase and the cancel cost no tokens: the menu still shows 29.
            Assert.Equal(29, Number(Do("press OnButtonBackToMenu", "wait 1", "screen"), "Tokens"));
        }

        [Fact]
        public void GameOverShowsTheRunAndTheServerTotalsThenTheMenuFollows()
        {
            StartRun();
            NoMysteryBoxes();
            WaitFor("popup RevivePopup");
            // Left unanswered, the revive popup gives way to game over within these 6 s.
            string screen = Do("wait 6", "screen");
            Assert.Contains("PanelGameOver (GameOver)", screen);
            int score = Number(screen, "Score"), coins = Number(screen, "Coins");
            Assert.True(coins > 0);
            // A first run's score is always a new best, so it becomes TopScore and earns the
            // stamp.
            Assert.Equal(score, GameData.Instance.TopScore);
            Assert.Contains("Stamp: New best score!", screen);
            Assert.Contains("[OnButtonBackToMenu]", screen);
            Assert.Equal(2000 + coins, GameData.Instance.Coins);

            screen = Do("press OnButtonBackToMenu", "wait 1", "screen");
            Assert.Contains("PanelInit (InitScreen)", screen);
            Assert.Equal(score, Number(screen, "TopScore"));
            Assert.Equal(2000 + coins, Number(screen, "Coins"));
            // Back at the menu the player is at x = 0 and the rate-us counter has counted this
            // run.
            Assert.Equal(0, X);
            Assert.Equal(1, PlayerPrefs.GetInt("RateUsCounter"));

            // The server kept the best score: the next login shows it.
            game.Begin();
            // After the restart the top score comes back from the server with the new login.
            Assert.Equal(score, Number(Do("wait 2", "press OnButtonDeviceLogIn", "wait 3", "screen"), "TopScore"));
        }

        [Fact]
        public void PauseStopsTheRunAndResumesAfterTheCountdown()
        {
            StartRun();
            Do("wait 2", "press OnButtonPause", "wait 0.5");
            float x = X;
            Assert.Contains("popup PausePopup", Screen);
            // The popup's backdrop takes the touches on the screen under it.
            Assert.Equal("no active button OnButtonPause", game.Run("press OnButtonPause"));
            // game.Run is called directly to read the refusal it returns. After resume a 3-second
            // countdown runs and X does not change until it ends.
            Assert.Contains("Count: 3", Do("press OnResumeBtnClicked", "wait 0.5", "screen"));
            Assert.Contains("Count: 1", Do("wait 2", "screen"));
            Assert.Equal(x, X);
            Do("wait 2");
            Assert.DoesNotContain("popup", Screen);
            Assert.True(X > x + 1);

            Do("press OnButtonPause", "wait 0.5", "press OnButtonGoToMenuClicked", "wait 1");
            Assert.Contains("PanelInit (InitScreen)", Screen);
            // Leaving for the menu from the pause popup clears the paused flag.
            Assert.False(GamePlayController.IS_GAME_PAUSED);
        }

        [Fact]
        public void FirstRunTeachesJumpSlideAndAbilityAndKeepsItsFlag()
        {
            StartRun(tutorialDone: false);
            WaitFor("Info: Swipe up to jump!");
            // Time stops at the jump prompt, and a wrong swipe keeps it stopped; only the asked
            // swipe lets the tutorial go on.
            Assert.Contains("Info: Swipe up to jump!", Do("wait 10", "screen"));
            Assert.Equal(0, Time.timeScale);
            Do("swipe down", "wait 1");
            Assert.Equal(0, Time.timeScale);
            Do("swipe up", "wait 2");
            Assert.Contains("Info: Swipe down to slide!", Screen);
            Do("swipe down", "wait 2");
            Assert.Contains("Info: Swipe up to jump over the tall laser!", Screen);
            Do("swipe up", "wait 2");
            string screen = Screen;
            Assert.Contains("Info: Tap the ability button to use your power!", screen);
            Assert.Contains("[OnButtonActivateAbilityInTutorial]", screen);
            // The flag is still 0 at the ability step and becomes 1 once that step is done.
            Assert.Equal(0, PlayerPrefs.GetInt("isTutorial2Done"));

            screen = Do("press OnButtonActivateAbilityInTutorial", "wait 3", "screen");
            Assert.Contains("PanelInGame (InGame)", screen);
            Assert.True(Logged("DEACTIVATE SHIELD"), "the shield took the hit of the laser after the ability step");
            Assert.Equal(1, PlayerPrefs.GetInt("isTutorial2Done"));
            Assert.False(Logged("OnPlayerKilled"));
        }

        [Fact]
        public void ATutorialRunLostAfterAStepTeachesThatStepAgainInTheNextRun()
        {
            StartRun(tutorialDone: false);
            NoMysteryBoxes();
            WaitFor("Info: Swipe up to jump!");
            Do("swipe up", "wait 1");
            Put(Find<DynamicsManager>().GetDynamicPrefab(PlaceHolderType.Laser_A), 3, 0);
            WaitFor("popup RevivePopup");
            Do("press OnButtonCancelRevive", "wait 3", "press OnButtonBackToMenu", "wait 1", "press OnBtnClose", "wait 0.5");
            BreakGlass();
            // A tutorial run lost after the jump step starts the next run at the jump prompt
            // again, with time stopped.
            WaitFor("Info: Swipe up to jump!");
            Do("wait 1");
            Assert.Equal(0, Time.timeScale);
        }
    }

    public class RunRuleTests : RunTest
    {
        /// <summary>
        /// Reads the private current speed of the in-game state.
        /// </summary>
        static float Speed(StateInGame s) => (float)typeof(StateInGame).GetField("_currentGameSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s);

        [Fact]
        public void SpeedRisesWithTheSessionTimeAndStopsWhileARageModeRuns()
        {
            StartRun();
            var state = Player.GetComponent<StateInGame>();
            // Speed rises linearly from 9.5 to 16 over 200 s of session: at 21 s it is 9.5 + 21 /
            // 200 × 6.5 = 10.1825.
            Assert.Equal(9.5f, Speed(state));
            Do("wait 20.5");
            // The session counter ticks at once: 21 seconds of 200.
            Assert.Equal(9.5f + 21f / 200 * 6.5f, Speed(state), 3);
            Do("key W", "key W", "key W", "wait 3");
            // Three seconds of Robo-Rex leave the speed unchanged.
            Assert.Equal(9.5f + 21f / 200 * 6.5f, Speed(state), 3);
            state.ApplyProgression(1, 200);
            Assert.Equal(16f, Speed(state));
        }

        [Fact]
        public void ReviveCostStartsAgainAtOneOnTheNextRun()
        {
            StartRun();
            Stats.IncreaseReviveCost();
            Do("wait 1", "press OnButtonPause", "wait 0.5", "press OnButtonGoToMenuClicked", "wait 1", "press OnBtnClose", "wait 0.5");
            BreakGlass();
            Do("wait 1");
            // A revive cost raised in one run is back at 1 in the next.
            Assert.Equal(1, Stats.GetCurrentReviveCost());
        }

        [Fact]
        public void TheTotalAddsTheCoinsAndOnlyRaisesTheTopScore()
        {
            StartRun();
            Do("wait 9");
            GameData.Instance.SetTopScore(100000);
            var result = GamePlayController.Instance.GetAndSaveSesionResult();
            Assert.True(result.coinsAmount.Value > 0);
            // The total is the run score plus coins times the balance's scoreCoin.
            Assert.Equal(result.scoreInGame.Value + result.coinsAmount.Value * GameData.Instance.currentBalance.scoreCoin, result.scoreTotal.Value);
            // A total below the stored top score leaves it at 100000; once it is set to 1, the
            // same total becomes the top score.
            Assert.Equal(100000, GameData.Instance.TopScore);
            GameData.Instance.SetTopScore(1);
            Assert.Equal(result.scoreTotal.Value, GamePlayController.Instance.GetAndSaveSesionResult().scoreTotal.Value);
            Assert.Equal(result.scoreTotal.Value, GameData.Instance.TopScore);
        }

        [Fact]
        public void ThreeBlocksStayPlacedAndTheOthersGoBackToTheirPools()
        {
            StartRun();
            NoMysteryBoxes();
            DynamicBlock[] Blocks() => Engine.ActiveObjects().SelectMany(g => g.GetComponents<DynamicBlock>()).ToArray();
            // Blocks in use are the ones at x > 0; pooled ones wait at x ≤ 0.
            DynamicBlock[] Placed() => Blocks().Where(b => b.transform.position.x > 0).ToArray();
            Do("wait 17");
            Assert.True(X > 130 && X < 190);
            // Blocks sit 60 units apart and three stay placed: with the player between 130 and 190
            // they are at 70, 130 and 190. Six seconds later the block at 70 has gone back to its
            // pool and one at 250 has been placed.
            Assert.Equal(new[] { 70f, 130f, 190f }, Placed().Select(b => b.transform.position.x).OrderBy(x => x));
            Do("wait 6");
            Assert.Equal(new[] { 130f, 190f, 250f }, Placed().Select(b => b.transform.position.x).OrderBy(x => x));
            WaitFor("popup RevivePopup");
            Do("press OnButtonCancelRevive", "wait 3", "press OnButtonBackToMenu", "wait 1");
            Assert.Empty(Placed());
            // After the menu every block is back at its pool position and none is placed.
            Assert.All(Blocks(), b => Assert.Equal(b.basePositionIContainer, b.transform.position));
        }
    }
}
