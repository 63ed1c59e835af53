/*
 * Each test logs in as a guest and then acts on the game. It acts either through typed commands or
 * by calling the game's singletons the way a button would. It then checks the screen dump and
 * `Debug.History` for the entries that each service writes, such as ads, sound, store, haptics and
 * the screenshot key. Tests that count menu openings use `Openings` to flip the `UiManager`
 * between the in-game and the start panel.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>Ads, promo banner, purchases, sound, analytics, haptics and the screenshot key.</summary>
    public class ServicesTests : SceneTest
    {
        [Fact]
        public void NoAdIsOfferedAndTheRestartInterstitialIsSkipped()
        {
            LoginAsGuest();
            // A guest's main menu offers no rewarded video, and the same holds after the restart
            // below.
            Assert.DoesNotContain("OnBtnPlayRewardedVideo", Screen);
            // As the game-over panel's back-to-menu button restarts.
            GamePlayController.Instance.RestartGame();
            // The final "screen" command returns the dump taken after every step has run, so the
            // asserts see the state once the restart has settled.
            string screen = Do("press OnButtonOthers", "wait 1", "press OnButtonClose", "wait 1", "screen");
            // Both ad kinds log that nothing is ready, and the game goes back to the start panel
            // without leaving a waiting screen up.
            Assert.True(Logged("ads: no rewarded video ready"));
            Assert.True(Logged("ads: no interstitial ready"));
            Assert.Contains("PanelInit (InitScreen)", screen);
            Assert.DoesNotContain("OnBtnPlayRewardedVideo", screen);
            Assert.DoesNotContain("WaitingScreen", screen);
        }

        /// <summary>The in-game panel counts a menu opening each time it shows, then the menu comes back.</summary>
        void Openings(int count)
        {
            // Each pass switches to `InGame` and then back to `InitScreen`, with a one-second wait
            // after each switch so the panel transitions finish before the next switch.
            var ui = Object.FindObjectOfType<UiManager>();
            for (int i = 0; i < count; i++)
            {
                ui.SwitchPanel(UiPanelType.InGame);
                Do("wait 1");
                ui.SwitchPanel(UiPanelType.InitScreen);
                Do("wait 1");
            }
        }

        [Fact]
        public void PromoBannerShowsAfterThreeOpeningsAndAClickOpensItsAddressOnce()
        {
            LoginAsGuest();
            // Two openings are one short of the banner's threshold; the third opening below brings
            // the banner up.
            Openings(2);
            Assert.DoesNotContain("PromoBanner", Screen);
            Openings(1);
            Assert.Contains("popup SyreToBanner (PromoBanner)", Screen);
            // The click logs the page opening and closes the banner, and three further openings do
            // not bring it back.
            Do("press ClickBannerAction");
            Assert.True(Logged("open url: https://example.com/runnerfriends"));
            Assert.DoesNotContain("PromoBanner", Screen);
            Openings(3);
            Assert.DoesNotContain("PromoBanner", Screen);
        }

        [Fact]
        public void PromoBannerExitHidesItForTheDay()
        {
            LoginAsGuest();
            Openings(3);
            Assert.Contains("popup SyreToBanner (PromoBanner)", Screen);
            // Exit closes the banner without opening any page, which the final check on the log
            // confirms.
            Do("press ExitAction");
            Assert.DoesNotContain("PromoBanner", Screen);
            Openings(3);
            Assert.DoesNotContain("PromoBanner", Screen);
            Assert.False(Logged("open url"));
        }

        [Fact]
        public void APaidStorePurchaseIsCredited()
        {
            LoginAsGuest();
            // Only the next purchase answers as paid; without this call, the purchase below would
            // come back unpaid.
            StandardPurchasingModule.SetNextPurchasePaid();
            // As a store row's buy button does.
            IAPManager.Instance.BuyProductID("coin_package_s");
            // The waiting screen is up straight after the buy call, before the store has answered.
            Assert.Contains("WaitingScreen", Screen);
            string screen = Do("wait 1", "screen");
            Assert.Contains("Item purchased!", screen);
            // A guest starts with 2000 coins (ShopTests spends 2 × 250 and reaches 1500), so the
            // pack credits 5000.
            Assert.Contains("Coins: 7000", screen);
            Assert.DoesNotContain("WaitingScreen", screen);
        }

        [Fact]
        public void PurchaseAfterAReturnToTheStartSceneStillClosesTheWaitingScreen()
        {
            LoginAsGuest();
            // This sequence goes to Settings, returns to the start scene through the login button,
            // and logs in again with the device, so the purchase runs after a second start scene.
            Do("press OnButtonSettings", "wait 1", "press OnButtonFbLogin", "wait 3", "press OnButtonDeviceLogIn", "wait 3");
            IAPManager.Instance.BuyProductID("coin_package_s");
            // The purchase is not made paid, so it fails; the waiting screen must still close
            // within half a second, and the error text must show.
            string screen = Do("wait 0.5", "screen");
            Assert.DoesNotContain("WaitingScreen", screen);
            Assert.Contains("Something went wrong.", screen);
        }

        [Fact]
        public void MusicAndTapSoundsPlayAndTheSoundButtonMutes()
        {
            LoginAsGuest();
            // Intro music starts on the Music channel at login.
            Assert.True(Logged("sound: Intro on Music"));
            Do("press OnButtonSettings", "wait 1");
            Assert.True(Logged("sound: Tap on Single"));
            // Clearing the history here lets the next check see only what was logged after the
            // mute.
            Debug.History.Clear();
            // `OnClick` in Settings toggles sound off and stores `soundPause` = 1, so the close
            // tap that follows plays no sound.
            Do("press OnClick", "press OnButtonClose", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("soundPause"));
            Assert.False(Logged("sound:"));

            // A second `OnClick` turns sound back on and resets `soundPause` to 0.
            Do("press OnButtonSettings", "wait 1", "press OnClick");
            Assert.Equal(0, PlayerPrefs.GetInt("soundPause"));
            // Run music follows the skin.
            MSingleton<GameData>.Instance.skinManagement.currentSkinID = "_SKIN_REX_01";
            // The gameplay track is logged with the current skin's id, which is why the skin is
            // set just before this call.
            SoundManager.Instance.PlayMusic(MusicClipType.GamePlay);
            Assert.True(Logged("sound: GamePlay _SKIN_REX_01 on Music"));
        }

        [Fact]
        public void AButtonTapGivesHapticSelection()
        {
            LoginAsGuest();
            // The presses made during login leave no haptic entry; the Others button below is the
            // first to log a selection.
            Assert.False(Logged("haptic:"));
            Do("press OnButtonOthers");
            Assert.True(Logged("haptic: selection"));
        }

        [Fact]
        public void KeySTakesAScreenshot()
        {
            LoginAsGuest();
            Do("key S");
            // The key press logs a screenshot whose name starts with this prefix.
            Assert.True(Logged("screenshot: Screenshot__"));
        }
    }
}
