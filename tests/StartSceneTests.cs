/*
 * Drives the game with script commands passed to Do (wait, press, type, screen) and checks the
 * screen text, PlayerPrefs, the scene index and the stored profile. Startup tests cover loading
 * then login and a server that never answers; login tests cover guest naming, a restart and the
 * route from settings back to login.
 */
using GameSparks.Core;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartSceneTests : SceneTest
    {
        [Fact]
        public void StartUpShowsLoadingThenLogin()
        {
            // Loading shows at 0.1 seconds; by 2 seconds login with its device button has replaced
            // it and the language is already EN.
            Assert.Contains("UiInitPanel_Loading (Loading)", Do("wait 0.1", "screen"));
            string screen = Do("wait 2", "screen");
            Assert.Contains("UiInitPanel_Login (Login)", screen);
            Assert.Contains("[OnButtonDeviceLogIn]", screen);
            Assert.Equal("EN", PlayerPrefs.GetString("LanguageCode"));
        }

        [Fact]
        public void ServerThatNeverComesShowsError05()
        {
            // With GameSparksUnity disabled no server answers, so after 11 seconds an error popup
            // coded #05 is expected instead of login.
            Object.FindObjectOfType<GameSparksUnity>().enabled = false;
            string screen = Do("wait 11", "screen");
            Assert.Contains("popup ErrorPopup", screen);
            Assert.Contains("#05", screen);
            Assert.DoesNotContain("(Login)", screen);
        }
    }
}

namespace Tests
{
    public class LoginTests : SceneTest
    {
        [Fact]
        public void GuestNamesItselfAndReachesTheMenu()
        {
            string screen = Do("wait 2", "press OnButtonDeviceLogIn", "wait 1", "screen");
            Assert.Contains("popup SetUserNamePopup", screen);
            // An empty name keeps the popup open.
            Do("press OnBtnSetName", "wait 1");
            Assert.Contains("popup SetUserNamePopup", Screen);
            Do("type NameInput Rex", "press OnBtnSetName", "wait 3");
            Assert.Equal(1, Engine.CurrentScene);
            Assert.Contains("PanelInit (InitScreen)", Screen);

            // The next start finds the same device player, named, so no popup comes.
            game.Begin();
            Do("wait 2", "press OnButtonDeviceLogIn", "wait 3");
            Assert.Equal(1, Engine.CurrentScene);
        }

        [Fact]
        public void TheSettingsLeadToTheStartSceneWhereAFacebookLoginIsRefused()
        {
            LoginAsGuest();
            Do("press OnButtonSettings", "wait 0.5", "press OnButtonFbLogin", "wait 2");
            // Leaving for a Facebook login drops back to scene 0 and clears GSid to an empty
            // string.
            Assert.Equal(0, Engine.CurrentScene);
            Assert.Equal("", GameData.Instance.userProfileData.GSid);
            Assert.Contains("(Login)", Screen);

            Do("press OnButtonLoginWithFacebook", "wait 2");
            Assert.True(Logged("analytics: TryToConnectFoFacebook"));
            string screen = Screen;
            Assert.Contains("UiInitPanel_Login (Login)", screen);
            // A refused Facebook login only logs the attempt, with no popup, and the game stays in
            // scene 0.
            Assert.DoesNotContain("popup", screen);
            Assert.Equal(0, Engine.CurrentScene);
        }
    }
}
