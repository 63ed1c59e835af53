/*
 * Wraps the Facebook Unity SDK for one shared instance: it handles initialization, login with read
 * permissions, logout, and Graph API requests for the player's details, friend count and profile
 * pictures. LoginToFacebook stores three callbacks in fields, and HandleLoginResult later calls
 * one of them based on the SDK's result, so a second login started before the first returns
 * replaces the stored callbacks. SetFriendsAmount writes friendsAmount, and the friend bonuses in
 * GameData compare it against their required counts.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookHelper : MSingleton<FacebookHelper>
{
    System.Action _onFacebookLoginDone;
    System.Action<string> _onFacebookLoginFail;
    Action _onFacebookLoginCanceled;

    public int friendsAmount;
    public string userToken = string.Empty;
    public string fbID = string.Empty;

    public override void Awake()
    {
        base.Awake();
    }
    public static bool IsLoginedIn()
    {
        return FB.IsLoggedIn;
    }
    public void InitFacebook(System.Action onDone)
    {
        FB.Init(new InitDelegate(onDone));
    }
    public void RefreshUserToken()
    {
        // Call only after a successful login, since the token is read from the SDK's current
        // session.
        userToken = AccessToken.CurrentAccessToken.TokenString;
    }

    public void LoginToFacebook(System.Action onDone, System.Action<string> onFail, System.Action onCanceled)
    {
        AnalyticsManager.TryToConnectFoFacebook();
        _onFacebookLoginDone = onDone;
        _onFacebookLoginFail = onFail;
        _onFacebookLoginCanceled = onCanceled;

        var perms = new List<string>(){"public_profile", "email", "user_friends"};

        FB.LogInWithReadPermissions(perms, HandleLoginResult);
    }
    public void LogOut()
    {
        FB.LogOut();
    }
    /// <summary>
    /// Cancellation is checked first. Success needs both a non-empty raw response and no error
    /// text. Anything else goes to the fail callback with the SDK's error string, which may be
    /// empty when only the raw result was missing. Each callback is null-checked, so callers may
    /// pass null for any of them.
    /// </summary>
    protected void HandleLoginResult(IResult result)
    {
        if (result.Cancelled)
        {
            if (_onFacebookLoginCanceled != null)
                _onFacebookLoginCanceled();
        }
        else if (!string.IsNullOrEmpty(result.RawResult) && string.IsNullOrEmpty(result.Error))
        {
          
            Debug.LogError("Facebook login succeeded");
            if (_onFacebookLoginDone != null)
                _onFacebookLoginDone();

        }
        else
        {
            if (_onFacebookLoginFail != null)
                _onFacebookLoginFail(result.Error);
        }
    }

    public void GetPlayerDetails(FacebookDelegate<IGraphResult> callback)
    {
        FB.API("/me?fields=first_name,gender",
           HttpMethod.GET,
           callback
           );
    }

    public void SetFriendsAmount()
    {
        // limit=5000 asks for the list in one page, and the count is the length of the returned
        // data array, with no further pages requested.
        FB.API("/me/friends?limit=5000",
            HttpMethod.GET,
             delegate (IGraphResult result)
             {
                 if (result != null && string.IsNullOrEmpty(result.Error))
                 {
                     // On an error or a missing data key, friendsAmount keeps its previous value.
                     object obj;
                     if (result.ResultDictionary.TryGetValue("data", out obj))
                     {
                         List<object> friends = (List<object>)obj;
                         friendsAmount = friends.Count;
                       
                     }
                 }
             });
    }
    public void GetUserProfilePicture(string userID, Action<string, Texture2D> callback)
    {
        // The callback never runs when the SDK is not initialized, or on an error or a missing
        // texture, so callers cannot wait on a reply.
        if (!FB.IsInitialized) return;
        FB.API(
           "https://graph.facebook.com/" + userID + "/picture?height=200",
            HttpMethod.GET,
            delegate (IGraphResult result) {
                if (!String.IsNullOrEmpty(result.RawResult) && String.IsNullOrEmpty(result.Error) && result.Texture != null)
                {
                    callback(userID, result.Texture);
                }

            });
    }

    public void OpenFBInviteFriendsPopup()
    {
        FB.Mobile.AppInvite(new Uri("https://fb.me/YOUR_APP_LINK_ID"));
    }
}
