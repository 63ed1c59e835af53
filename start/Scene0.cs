using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The start scene (scene 0), as its objects look each other up.</summary>
    public static class Scene0
    {
        public static void Build()
        {
            var canvas = Ui.Obj("Canvas");
            var main = Ui.Obj("Main", canvas.transform, "Main");
            var init = main.AddComponent<InitController>();
            var ui = main.AddComponent<InitUiManager>();
            var loading = Ui.Panel<UiInitPanel_Loading>(main.transform, "Loading");
            Ui.Text(loading.transform, "LoadingLabel", "Loading...");
            var login = Ui.Panel<UiInitPanel_Login>(main.transform, "Login");
            login.facebookLoginButton = Ui.Button(login.transform, login, "OnButtonLoginWithFacebook").gameObject;
            Ui.Button(login.transform, init, "OnButtonDeviceLogIn");
            ui.ViewReferences = new QUALARA.MBaseView[] { loading, login };
            ui.defaultPanel = UiInitScenePanelType.Loading;
            Ui.Obj("PopupContainer", canvas.transform, "PopupContainer");

            Persistent();

            Ui.Obj("RemoteVariables").AddComponent<RemoteVariables>();
        }

        /// <summary>The root kept across scenes and its children, which GameData keeps with it.</summary>
        static void Persistent()
        {
            var root = Ui.Obj("PersistentData");
            root.AddComponent<PresistantDataHelper>();
            var data = Ui.Add<GameData>("GameData", root.transform);
            GameContent.Fill(data);
            Ui.Add<BackendController>("BackendController", root.transform);
            Ui.Add<FacebookHelper>("FacebookHelper", root.transform);
            Ui.Add<DailyBonusCounter>("DailyBonusCounter", root.transform);
            var popups = Ui.Add<PopupManager>("PopupManager", root.transform);
            Popups.Fill(popups);
            // The server's answers are delivered in every scene.
            Ui.Add<GameSparksUnity>("GameSparks", root.transform);
        }
    }
}
