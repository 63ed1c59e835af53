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
            Assert.Contains("UiInitPanel_Loading (Loading)", Do("wait 0.1", "screen"));
            string screen = Do("wait 2", "screen");
            Assert.Contains("UiInitPanel_Login (Login)", screen);
            Assert.Contains("[OnButtonDeviceLogIn]", screen);
            Assert.Equal("EN", PlayerPrefs.GetString("LanguageCode"));
        }

        [Fact]
        public void ServerThatNeverComesShowsError05()
        {
            Object.FindObjectOfType<GameSparksUnity>().enabled = false;
            string screen = Do("wait 11", "screen");
            Assert.Contains("popup ErrorPopup", screen);
            Assert.Contains("#05", screen);
            Assert.DoesNotContain("(Login)", screen);
        }
    }
}
