/*
 * Publishes two static settings that start from inspector defaults and are overwritten whenever
 * Unity Remote Settings reports an update. Keys missing from the update fall back to the same
 * defaults.
 */
using UnityEngine;

public class RemoteVariables : MonoBehaviour
{
    public bool DEFAULT_ALLOW_FB_LOGIN = true;
    public string DEFAULT_SETTINGS_VERSION = "none";

    public static bool ALLOW_FB_LOGIN { get; private set; }
    public static string SETTINGS_VERSION { get; private set; }

    private void Start()
    {
        // Reads made before this Start runs see the static defaults, false and null, rather than
        // the inspector values.
        ALLOW_FB_LOGIN = DEFAULT_ALLOW_FB_LOGIN;
        SETTINGS_VERSION = DEFAULT_SETTINGS_VERSION;

        // The static event is unsubscribed in OnDestroy so it does not call into a destroyed
        // object.
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    private void OnDestroy()
    {
        RemoteSettings.Updated -= HandleRemoteUpdate;
    }

    private void HandleRemoteUpdate()
    {
        ALLOW_FB_LOGIN = RemoteSettings.GetBool("ALLOW_FB_LOGIN", DEFAULT_ALLOW_FB_LOGIN);
        SETTINGS_VERSION = RemoteSettings.GetString("SETTINGS_VERSION", DEFAULT_SETTINGS_VERSION);
    }
}
