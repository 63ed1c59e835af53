using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>Ads, purchases, the outside sign-in, analytics and the screenshot key.</summary>
    public static partial class Scene1
    {
        static void BuildServices(Ctx c)
        {
            var ads = Ui.Obj("AdsManager");
            ads.AddComponent<AdsManager>().chartboostProvider = ads.AddComponent<ChartboostProvider>();
            Ui.Obj("IAPManager").AddComponent<IAPManager>();
            Ui.Obj("SocialManager").AddComponent<SocialManager>();
            var analytics = Ui.Obj("AnalyticsManager");
            analytics.AddComponent<UnityAnalyticsAdapter>();
            analytics.AddComponent<AnalyticsManager>().adapterContainer = analytics;
            Ui.Obj("ScreenShoot").AddComponent<ScreenShoot>();
        }
    }
}

namespace Start
{
    public static partial class Popups
    {
        static System.Collections.Generic.IEnumerable<BasePopup> ServicePopups() => new BasePopup[0];
    }
}
