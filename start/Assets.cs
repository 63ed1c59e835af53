using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// What the project's Resources folders hold besides text files: prefabs, sprites and fonts
    /// (blank placeholders), registered under their paths.
    /// </summary>
    public static class Assets
    {
        public static void Register()
        {
            Resources.Register("Default", new Font { name = "Default" });
            Resources.Register("RexFont", new Font { name = "RexFont" });
            Resources.Register("SyreTo", Ui.Prefab(SyreTo));
            Resources.Register("SyreTo/promo", Ui.Sprite("promo"));
            Scene1.RegisterRunAssets();
        }

        /// <summary>The promo banner: the manager, its settings and progress, and the banner view.</summary>
        static GameObject SyreTo()
        {
            var root = Ui.Obj("SyreTo");
            var manager = root.AddComponent<SyreToManager>();
            manager.adsSettingManager = root.AddComponent<SyreToRemoteSettingsManager>();
            manager.progressManager = root.AddComponent<SyreToProgressManager>();
            var banner = manager.adsBannerManager = root.AddComponent<SyreToBanner>();
            banner.bannerContainer = Ui.Obj("Banner", root.transform).transform;
            banner.bannerImage = Ui.Image(banner.bannerContainer, "BannerImage");
            banner.bannerButton = Ui.Button(banner.bannerContainer, null, "ClickBannerAction");
            banner.exitButton = Ui.Button(banner.bannerContainer, null, "ExitAction");
            return root;
        }
    }
}
