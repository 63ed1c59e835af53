/*
 * Wraps the SandboxPlay SDK. Start initializes it and, if a session is already authorized, calls
 * Relogin to refresh the access token. Authorize begins a login and raises the static onAuthorized
 * on success. Score submission and the leaderboard act only while authorized, and ShowLeaderboard
 * starts a login instead, without opening the board afterwards itself.
 */
using System;
using SandboxPlaySDK;
using UnityEngine;

public class SocialManager : MSingleton<SocialManager>
{
    public static Action onAuthorized;

    void Start()
    {
        SandboxPlaySDK.SBP sbp = SandboxPlaySDK.SBP.Instance; 
        sbp.Init(true, true);

        // if autologin is on and user authorized
        if (sbp.IsAuthorized())
        {
            // after inited SDK we can check Access token expire
            sbp.Relogin((SandboxPlaySDK.SBP.Error error) =>
            {
                // A failed relogin is only logged, and nothing else reacts to it.
                if (error != null)
                {
                    Debug.Log("GameManager. Cannot relogin nooo " + error.title);
                    return;
                }

                Debug.Log("GameManager. Relogin new Access token received");
            });
        }
    }


    public void Authorize()
    {
        SBP sbp = SBP.Instance;

        sbp.Authorize(OnAuth);
    }

    private void OnAuth(SBP.Error error)
    {
        if (error != null)
        {
            Debug.Log("GameManager. Authorize callback error: " + error.title);
            return;
        }

        Debug.Log("GameManager. Authorize callback success");
        // onAuthorized is a plain static delegate and is null while nobody has subscribed.
        if (onAuthorized != null)
        {
            onAuthorized();
        }

    }

    public void ReportScore(int score)
    {
        // When not authorized, the score is dropped. The submit callback ignores both the result
        // and any error.
        if (SBP.Instance.IsAuthorized())
            SBP.Instance.SubmitScore(score, (object result, SBP.Error error) => { });
    }

    public void ShowLeaderboard()
    {
        if (SBP.Instance.IsAuthorized())
        {
            SBP.Instance.OpenLeaderboard();
            return;
        }

        Authorize();
    }
}
