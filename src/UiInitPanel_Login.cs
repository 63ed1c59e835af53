/*
 * Login panel of the init scene. It passes the Facebook and device login buttons to the
 * InitController on the object tagged "Main". Each time it is shown, the Facebook button is shown
 * only if the remote variable allows it.
 */
using UnityEngine;

public class UiInitPanel_Login : QUALARA.MView<UiInitScenePanelType>
{
    public override UiInitScenePanelType Type => UiInitScenePanelType.LoginPanel;

    public GameObject facebookLoginButton;

    private InitController _initController;
    
    public override void Awake()
    {
        // Requires an object tagged Main with an InitController to exist when this panel wakes.
        _initController = GameObject.FindGameObjectWithTag("Main").GetComponent<InitController>();
    }

    public override void Show()
    {
        base.Show();
        facebookLoginButton.SetActive(RemoteVariables.ALLOW_FB_LOGIN);
        Debug.LogError("REMOTE SETTINGS: " + RemoteVariables.SETTINGS_VERSION);
    }

    public void OnButtonLoginWithFacebook()
    {
        _initController.OnButtonFacebookLogIn();
    }

    public void OnButtonDeviceLogin()
    {
        _initController.OnButtonDeviceLogIn();
    }
}
