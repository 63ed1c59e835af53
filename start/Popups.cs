/*
 * Supplies PopupManager with three prefabs, each given to Ui.Prefab as a builder: the full popup
 * list, the waiting screen and the info popup. All starts with the error, user-name and update
 * popups built here and appends the lists from RunPopups, ShopPopups, SocialPopups and
 * ServicePopups in that order. Each popup comes from Ui.Popup with its PopupType, and its buttons
 * name their handler methods on the popup as strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The popup prefabs that PopupManager creates, and its waiting screen and info popup.</summary>
    public static partial class Popups
    {
        public static void Fill(PopupManager manager)
        {
            manager.popupReferences = Ui.Prefab(All);
            manager.waitingScreenPrefab = Ui.Prefab(WaitingScreen);
            manager.infoPopupRef = Ui.Prefab(InfoPopup);
        }

        static List<BasePopup> All()
        {
            var all = new List<BasePopup> { Error(), SetUserName(), UpdateGame() };
            all.AddRange(RunPopups());
            all.AddRange(ShopPopups());
            all.AddRange(SocialPopups());
            all.AddRange(ServicePopups());
            return all;
        }

        static GameObject WaitingScreen()
        {
            var screen = Ui.Obj("WaitingScreen").AddComponent<WaitingScreen>();
            screen.additionalInfoLabel = Ui.Text(screen.transform, "InfoLabel");
            // The manager keeps the close button's GameObject, not the Button component.
            screen.closeBtn = Ui.Button(screen.transform, screen, "OnBtnClose").gameObject;
            return screen.gameObject;
        }

        /// <summary>Shows itself when enabled and hides after two seconds, then destroys itself.</summary>
        static GameObject InfoPopup()
        {
            var popup = Ui.Obj("InfoPopup").AddComponent<InfoPopup>();
            var animator = popup.gameObject.AddComponent<Animator>();
            animator.defaultState = "Show";
            animator.AddEvent("Show", "OnHided", 2f);
            popup.infoLabel = Ui.Text(popup.transform, "InfoLabel");
            popup.iconImage = Ui.Image(popup.transform, "Icon");
            return popup.gameObject;
        }

        static BasePopup Error()
        {
            var p = Ui.Popup<ErrorPopup>(PopupType.Error);
            p.bodyLabel = Ui.Text(p.transform, "BodyLabel");
            // The single button is not kept in a field; its handler is reached only through the
            // method name.
            Ui.Button(p.transform, p, "OnBtnClicked");
            return p;
        }

        static BasePopup SetUserName()
        {
            var p = Ui.Popup<SetUserNamePopup>(PopupType.SetUserName);
            Ui.Text(p.transform, "Title", "Choose your name");
            p.usernameInput = Ui.Input(p.transform, "NameInput");
            Ui.Button(p.transform, p, "OnBtnSetName");
            return p;
        }

        static BasePopup UpdateGame()
        {
            var p = Ui.Popup<UpdatePopup>(PopupType.UpdateGame);
            // The body text is fixed here, unlike the error popup, whose body label is kept so it
            // can be filled later.
            Ui.Text(p.transform, "BodyLabel", "A new version of the game is out.");
            Ui.Button(p.transform, p, "OnBtnUpdate");
            Ui.Button(p.transform, p, "OnBtnClose");
            return p;
        }
    }
}
