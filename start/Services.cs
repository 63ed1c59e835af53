/*
 * Adds the scene's ad, social, analytics and screenshot objects. It also puts a sound toggle on
 * the settings panel and adds SimpleButtonFx to the buttons of three panels. It relies on
 * BuildMenu having registered those panels in c.views. The popups it contributes form an empty
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Ads, the outside sign-in, analytics, the screenshot key, the sound button and
    /// the buttons' tap feedback (sound and haptics).
    /// </summary>
    public static partial class Scene1
    {
        static void BuildServices(Ctx c)
        {
            var ads = Ui.Obj("AdsManager");
            ads.AddComponent<AdsManager>().chartboostProvider = ads.AddComponent<ChartboostProvider>();
            Ui.Obj("SocialManager").AddComponent<SocialManager>();
            var analytics = Ui.Obj("AnalyticsManager");
            analytics.AddComponent<UnityAnalyticsAdapter>();
            // The analytics manager is given its own object as adapterContainer, the same object
            // that holds the UnityAnalyticsAdapter.
            analytics.AddComponent<AnalyticsManager>().adapterContainer = analytics;
            Ui.Obj("ScreenShoot").AddComponent<ScreenShoot>();

            // The sound on/off button adds its own listener.
            var settings = (PanelSettings)c.views[UiPanelType.Settings];
            // Passes a null target; the existing comment notes that SoundBtn wires its own
            // listener.
            var sound = Ui.Button(settings.transform, null, "OnClick").gameObject.AddComponent<SoundBtn>();
            sound.icon = Ui.Image(sound.transform, "Icon");
            sound.colorEnabled = Color.white;
            sound.colorDisabled = new Color(0.5f, 0.5f, 0.5f);

            // Passing true includes inactive buttons. Since this runs after the sound button is
            // added, that button gets SimpleButtonFx too.
            foreach (var type in new[] { UiPanelType.InitScreen, UiPanelType.Settings, UiPanelType.Others })
                foreach (var button in c.views[type].GetComponentsInChildren<Button>(true))
                    button.gameObject.AddComponent<SimpleButtonFx>();
        }
    }
}

namespace Start
{
    public static partial class Popups
    {
        /// <summary>
        /// Returns an empty sequence, so these services add no popups.
        /// </summary>
        static System.Collections.Generic.IEnumerable<BasePopup> ServicePopups() => new BasePopup[0];
    }
}
