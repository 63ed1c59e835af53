/*
 * Runs the startup scene. It applies the saved language and shows the loading panel, then a
 * coroutine polls once per second until the backend reports it is available, and only then
 * initializes the Facebook SDK. A player already logged in to Facebook goes straight to the
 * profile fetch; anyone else sees the login panel, where one of two button handlers takes over.
 * The Facebook path and the device path both end in OnBackendInitialized, which loads scene index
 * 1 on success or shows an error popup. Each failure point appends its own numbered code to the
 * error text.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitController : MonoBehaviour
{
    private InitUiManager _uiManager;

    private void Awake()
    {
        _uiManager = GetComponent<InitUiManager>();
    }

    private void Start()
    {
        // "EN" is used when no language code has been saved yet.
        var code = PlayerPrefs.GetString("LanguageCode", "EN");

        Language.SwitchLanguage(code);
        // The polling coroutine waits with WaitForSeconds, which runs on scaled time, so a time
        // scale of 0 here would stop it from ever advancing.
        Time.timeScale = 1f;
        _uiManager.SwitchPanel(UiInitScenePanelType.Loading);
        StartCoroutine(InitializeBackendConnectionCorutine());
    }

    private IEnumerator InitializeBackendConnectionCorutine()
    {
        // The availability check runs before any wait, so a backend that is already up costs no
        // delay. Otherwise each pass waits one second and then decrements the counter, and the
        // error popup appears once it reaches exactly zero, leaving the scene on the loading
        // panel.
        int timeout = ConstData.INITIALIZE_BACKEND_TIMEOUT;
        while (!BackendController.Instance.backendAvailable)
        {
            yield return new WaitForSeconds(1f);
            timeout--;
            if (timeout == 0)
            {
                PopupManager.Instance.CreatePopup(PopupType.Error,
                    new ErrorPopupData(Language.Get("_ERROR_TEXT") + "#05"));
                yield break;
            }
        }

        InitializeFacebook();
    }

    private void InitializeFacebook()
    {
        // Both branches reach the same login check, either at once or through the callback passed
        // to the SDK initialization.
        if (FB.IsInitialized)
            CheckIfPlayerIsLoginedToFacebook();
        else
            FacebookHelper.Instance.InitFacebook(CheckIfPlayerIsLoginedToFacebook);
    }

    private void CheckIfPlayerIsLoginedToFacebook()
    {
        if (FB.IsLoggedIn)
            OnLoginedIn();
        else
            _uiManager.SwitchPanel(UiInitScenePanelType.LoginPanel);
    }

    public void OnButtonFacebookLogIn()
    {
        // The loading panel stays up while the login is pending. A cancel returns to the login
        // panel, and a failure raises an error popup over the loading panel.
        _uiManager.SwitchPanel(UiInitScenePanelType.Loading);
        FacebookHelper.Instance.LoginToFacebook(OnLoginedIn, OnLoginFail, OnLoginCanceled);
    }

    public void OnButtonDeviceLogIn()
    {
        // This flag is cleared for device sessions, and PanelGameOver reads it to show the guest
        // panel instead of the friend leaderboard.
        GameData.IS_CONNECTED_TO_FACBOOK = false;
        BackendController.Instance.InitializeBackendConnectionDevice(OnBackendInitialized);
        _uiManager.SwitchPanel(UiInitScenePanelType.Loading);
    }

    private void OnLoginedIn()
    {
        // The login flow continues only through OnUserDetailsCallback. The friends-amount request
        // runs alongside it and does not gate the backend connection.
        FacebookHelper.Instance.GetPlayerDetails(OnUserDetailsCallback);
        FacebookHelper.Instance.SetFriendsAmount();
    }

    private void OnLoginFail(string error)
    {
        PopupManager.Instance.CreatePopup(PopupType.Error,
            new ErrorPopupData(Language.Get("_ERROR_TEXT") + "#06 " + error));
    }

    private void OnLoginCanceled()
    {
        _uiManager.SwitchPanel(UiInitScenePanelType.LoginPanel);
    }

    private void OnUserDetailsCallback(IGraphResult result)
    {
        if (result == null)
        {
            PopupManager.Instance.CreatePopup(PopupType.Error,
                new ErrorPopupData(Language.Get("_ERROR_TEXT") + "#09"));
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            // The raw result is parsed as a JSON object. Each of the two fields is copied only
            // when present, so a missing field keeps its previous profile value.
            var dictionary =
                Facebook.MiniJSON.Json.Deserialize(result.RawResult) as System.Collections.IDictionary;
            if (dictionary["id"] != null)
                GameData.Instance.userProfileData.fbID = dictionary["id"].ToString();

            if (dictionary["first_name"] != null)
                GameData.Instance.userProfileData.realName = dictionary["first_name"].ToString();

            // The backend connection starts only after a non-empty detail response. Null and empty
            // responses stop the flow at an error popup.
            OnFacebookLoginDone();
        }
        else
        {
            PopupManager.Instance.CreatePopup(PopupType.Error,
                new ErrorPopupData(Language.Get("_ERROR_TEXT") + "#10"));
        }
    }

    private void OnFacebookLoginDone()
    {
        // The token is refreshed before it is handed to the backend. The connected flag is set
        // before the backend call, so the next scene sees it.
        FacebookHelper.Instance.RefreshUserToken();
        GameData.IS_CONNECTED_TO_FACBOOK = true;
        BackendController.Instance.InitializeBackendConnection(FacebookHelper.Instance.userToken,
            OnBackendInitialized);
    }

    public void OnBackendInitialized(bool succes, string errorMsg)
    {
        if (succes)
        {
            // Index 1 refers to the scene order in the build settings.
            SceneManager.LoadScene(1);
        }
        else
        {
            PopupManager.Instance.CreatePopup(PopupType.Error,
                new ErrorPopupData(Language.Get("_ERROR_TEXT") + "#07 " + errorMsg));
        }
    }
}
