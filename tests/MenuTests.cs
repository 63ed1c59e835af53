/*
 * Drives the menu through SceneTest: LoginAsGuest signs in, Do runs script commands such as
 * "press", "wait", "type" and "screen", and Screen gives the visible UI as text for the asserts to
 * search. game.Begin starts the game again in the same process, so PlayerPrefs and the server's
 * saved data carry over, and game.Ended tells whether the game quit. Links are logged to
 * Debug.History as "open url: ..." rather than opened.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : SceneTest
    {
        [Fact]
        public void MenuShowsTheServersValuesAndEachButtonOpensItsPanel()
        {
            LoginAsGuest();
            string menu = Screen;
            // The values of a fresh guest profile: 2000 coins, 30 tokens, 3 shields, no top score
            // and a daily bonus ready to claim.
            foreach (string value in new[] { "Coins: 2000", "Tokens: 30", "Shields: 3", "TopScore: 0", "DailyBonus: Claim" })
                Assert.Contains(value, menu);
            foreach (var (button, panel) in new[] { ("OnButtonSettings", "PanelSettings"), ("OnButtonOthers", "PanelOthers"),
                ("OnButtonSkins", "PanelSkins"), ("OnButtonLeaderboard", "PanelLeaderboard"), ("OnButtonOpenShop", "PanelShop") })
            {
                // Each button opens its panel and OnButtonClose brings back the init panel; the
                // half-second waits let each switch happen before the screen is read.
                Do("press " + button, "wait 0.5");
                Assert.Contains(panel, Screen);
                Do("press OnButtonClose", "wait 0.5");
                Assert.Contains("PanelInit (InitScreen)", Screen);
            }
        }

        [Fact]
        public void SettingsChangeAndKeepTheLanguageOpenSupportAndQuit()
        {
            LoginAsGuest();
            string id = GameData.Instance.userProfileData.GSid;
            Do("press OnButtonSettings", "wait 0.5");
            Assert.Contains("PlayerId: " + id, Screen);
            Assert.Contains("[OnButtonFbLogin]", Screen);
            Assert.DoesNotContain("OnButtonFbLogout", Screen);

            // Filipino for the labels and the texts looked up later, kept by a new start; then English again.
            Do("press OnButtonSetLanguage:PH");
            Assert.Contains("Title: Mga Setting", Screen);
            // The choice is stored under LanguageCode in PlayerPrefs, which is how it outlives the
            // restart at game.Begin below.
            Assert.Equal("PH", PlayerPrefs.GetString("LanguageCode"));
            Do("press OnButtonClose", "wait 0.5", "press OnButtonOpenShop", "wait 1");
            // Texts looked up after the switch, such as shop item names, come in the new language
            // too.
            Assert.Contains("Name: Karga ng kakayahan", Screen);
            game.Begin();
            // After the restart the player logs in again by device, and the settings title is
            // still Filipino because LanguageCode was kept.
            Do("wait 2", "press OnButtonDeviceLogIn", "wait 3", "press OnButtonSettings", "wait 0.5");
            Assert.Contains("Title: Mga Setting", Screen);
            Do("press OnButtonSetLanguage:EN");
            Assert.Contains("Title: Settings", Screen);
            Assert.Equal("EN", PlayerPrefs.GetString("LanguageCode"));

            Do("press OnButtonGoToSupport");
            Assert.Contains("open url: https://studio.example/contact/", UnityEngine.Debug.History);

            Do("press OnButtonQuit");
            Assert.True(game.Ended);
        }

        [Fact]
        public void AnOutdatedClientIsAskedToUpdate()
        {
            // Only this test sees GAME_VERSION set. With 0.9.0, a new player who sets a name gets
            // the update popup and stays in scene 0 instead of loading the game; finally clears
            // the variable even when an assert fails.
            Environment.SetEnvironmentVariable("GAME_VERSION", "0.9.0");
            try
            {
                Do("wait 2", "press OnButtonDeviceLogIn", "wait 1", "type NameInput Rex", "press OnBtnSetName", "wait 2");
                Assert.Contains("popup UpdatePopup", Screen);
                Assert.Equal(0, Engine.CurrentScene);
                Do("press OnBtnUpdate");
                Assert.True(game.Ended);
                Assert.Contains(UnityEngine.Debug.History, l => l.StartsWith("open url: market://"));
            }
            finally { Environment.SetEnvironmentVariable("GAME_VERSION", null); }
        }
    }
}

namespace Tests
{
    /// <summary>
    /// With RateUsCounter preset to 19, the first restart shows no popup and the second does. Once
    /// OnBtnRate has opened the store link, a third restart shows none, so a player is asked only
    /// once.
    /// </summary>
    public class RateUsTests : SceneTest
    {
        [Fact]
        public void TheTwentiethRestartAsksForARatingOnce()
        {
            LoginAsGuest();
            PlayerPrefs.SetInt("RateUsCounter", 19);
            GamePlayController.Instance.RestartGame();
            // Do ending in "screen" returns the screen text, here read one second after the
            // restart.
            Assert.DoesNotContain("popup RateUsPopup", Do("wait 1", "screen"));
            GamePlayController.Instance.RestartGame();
            Assert.Contains("popup RateUsPopup", Do("wait 1", "screen"));
            Do("press OnBtnRate");
            Assert.Contains(UnityEngine.Debug.History, l => l.StartsWith("open url: market://"));
            GamePlayController.Instance.RestartGame();
            Assert.DoesNotContain("popup RateUsPopup", Do("wait 1", "screen"));
        }
    }
}
