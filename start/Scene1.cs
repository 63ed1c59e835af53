/*
 * Builds the game scene: a camera rig, DeviceData, and a canvas whose Main object holds UiManager
 * and the game controllers. Next, each part's builder adds panels through a shared Ctx, which
 * records every panel by its UiPanelType. Finally, UiManager receives all recorded views and opens
 * InitScreen first. Builder order matters because later builders read what earlier ones left in
 * Ctx. For example, BuildServices looks up the Settings panel that BuildMenu registered, and
 * BuildMenu copies whatever c.lab holds when it runs.
 */
using System;
using System.Collections.Generic;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The game scene (scene 1), as its code looks things up. Each part of the game builds its
    /// own objects and panels (Run.cs, Shop.cs, Social.cs, Services.cs); this file builds the
    /// scene's frame, the menu, settings and others panels, and the scene's managers.
    /// </summary>
    public static partial class Scene1
    {
        /// <summary>What the parts of the scene hand each other while it is built.</summary>
        public class Ctx
        {
            /// <summary>
            /// Filled in by Build and the builders as they run; later builders read these to reach
            /// objects made earlier.
            /// </summary>
            public GameObject main, canvas, camera;
            public Transform panels;
            public UiManager ui;
            public LabController lab;
            /// <summary>
            /// One view per panel type: registering the same type twice keeps only the later panel.
            /// </summary>
            public readonly Dictionary<UiPanelType, MBaseView> views = new Dictionary<UiPanelType, MBaseView>();
            /// <summary>
            /// Creates the panel under panels, which is the Main object, and records it in views so
            /// it reaches UiManager.ViewReferences.
            /// </summary>
            public T Panel<T>(UiPanelType type, string name) where T : MView<UiPanelType>
            {
                var p = Ui.Panel<T>(panels, name);
                views[type] = p;
                return p;
            }
        }

        public static void Build()
        {
            var c = new Ctx();
            var rig = Ui.Obj("CameraRig");
            rig.AddComponent<Animator>();
            // The camera sits under the rig, and "MainCamera" is passed to Ui.Obj.
            c.camera = Ui.Obj("Main Camera", rig.transform, "MainCamera");
            c.camera.AddComponent<Camera>();
            c.camera.AddComponent<CameraShake>();

            // Quality first: the pools ask for it when they fill.
            Ui.Obj("DeviceData").AddComponent<DeviceData>();

            c.canvas = Ui.Obj("Canvas");
            c.main = Ui.Obj("Main", c.canvas.transform, "Main");
            // Every panel is created under Main, next to the UiManager that manages it.
            c.panels = c.main.transform;
            // UiManager wakes first: the others ask it for panels in their Awake.
            c.ui = c.main.AddComponent<UiManager>();
            c.main.AddComponent<PlayerSesionStats>();
            c.main.AddComponent<TutorialManager>();
            c.main.AddComponent<GamePlayController>();
            c.main.AddComponent<GameProgression>();
            c.main.AddComponent<PowerUpManager>();

            // BuildServices must come after BuildMenu: it indexes c.views for InitScreen, Settings
            // and Others, which would throw KeyNotFoundException if they were not yet registered.
            BuildRun(c);
            BuildMenu(c);
            BuildShop(c);
            BuildSocial(c);
            BuildServices(c);
            c.Panel<PanelEmpty>(UiPanelType.Empty, "Empty");

            // Built only after all builders have run, so the array holds one view for every
            // registered type, including Empty.
            c.ui.ViewReferences = new List<MBaseView>(c.views.Values).ToArray();
            c.ui.defaultPanel = UiPanelType.InitScreen;
            c.ui.showDefaultPanel = true;
            Ui.Obj("PopupContainer", c.canvas.transform, "PopupContainer");
            Ui.Obj("LeanTouch").AddComponent<Lean.Touch.LeanTouch>();
        }

        /// <summary>The main menu, settings and others panels.</summary>
        static void BuildMenu(Ctx c)
        {
            // The menu gets c.ui and the c.lab value current at this point, so a builder that sets
            // c.lab must run before this one.
            var menu = c.Panel<PanelInit>(UiPanelType.InitScreen, "InitScreen");
            var t = menu.transform;
            menu.uiManager = c.ui;
            menu.labController = c.lab;
            // The top score uses a TextMesh, while the other counters use UI text.
            menu.highScoreLabel = Ui.Add<TextMesh>("TopScore", t);
            menu.totalCoinsLabel = Ui.Text(t, "Coins");
            menu.tokensCoinsLabel = Ui.Text(t, "Tokens");
            menu.shieldAmountLabel = Ui.Text(t, "Shields");
            menu.dailyBonusTimeLabel = Ui.Text(t, "DailyBonus");
            // The daily bonus label's own object gets an Animator, stored as dailyBonusAnimator.
            menu.dailyBonusAnimator = menu.dailyBonusTimeLabel.gameObject.AddComponent<Animator>();
            Ui.Button(t, menu, "OnButtonClaimDailyReward");
            Ui.Button(t, menu, "OnClickOnGlass");
            menu.watchVdoBtn = Ui.Button(t, menu, "OnBtnPlayRewardedVideo").gameObject;
            menu.getFacebookLikeRewardBonusBtn = Ui.Button(t, menu, "OnButtonLikeUsOnFbGetFreeCoins").gameObject;
            foreach (var method in new[] { "OnButtonSettings", "OnButtonOthers", "OnButtonSkins", "OnButtonLeaderboard", "OnButtonOpenShop", "OnButtonAchievements" })
                Ui.Button(t, menu, method);
            menu.tournamentWinerIndicator = Ui.Obj("TournamentWinner", t);
            // This button passes the extra argument "_SHIELD".
            Ui.Button(t, menu, "OoButtonOpenItemShop", "_SHIELD");

            var settings = c.Panel<PanelSettings>(UiPanelType.Settings, "Settings");
            t = settings.transform;
            settings.uiManager = c.ui;
            // The title translates key "_SETTINGS" and updates itself.
            var title = Ui.Text(t, "Title").gameObject.AddComponent<TranslatedText>();
            title.labelID = "_SETTINGS";
            title.autoUpdate = true;
            settings.currentCoinsLabel = Ui.Text(t, "Coins");
            settings.currentTokensLabel = Ui.Text(t, "Tokens");
            // One language button per LanguageCode name, with that name as the extra argument.
            foreach (var code in Enum.GetNames(typeof(LanguageCode)))
                Ui.Button(t, settings, "OnButtonSetLanguage", code);
            Ui.Button(t, settings, "OnButtonGoToSupport");
            settings.facebookLoginBtn = Ui.Button(t, settings, "OnButtonFbLogin").gameObject;
            settings.facebookLogoutBtn = Ui.Button(t, settings, "OnButtonFbLogout").gameObject;
            Ui.Button(t, settings, "OnButtonQuit");
            settings.supportUidLabel = Ui.Text(t, "PlayerId");
            Ui.Button(t, settings, "OnButtonClose");

            // The others panel repeats the coin and token labels and adds six buttons, the last
            // one closing it.
            var others = c.Panel<PanelOthers>(UiPanelType.Others, "Others");
            t = others.transform;
            others.uiManager = c.ui;
            others.currentCoinsLabel = Ui.Text(t, "Coins");
            others.currentTokensLabel = Ui.Text(t, "Tokens");
            foreach (var method in new[] { "OnButtonSandboxShop", "OnButtonWelneVel", "OnButtonFbPage", "OnButtonPromoCode", "OnButtonInbox", "OnButtonClose" })
                Ui.Button(t, others, method);
        }
    }
}
