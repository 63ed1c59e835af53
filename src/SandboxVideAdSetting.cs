/*
 * Serializable record for one promoted app's video ad, filled from JSON by JsonUtility.
 */
using System;

[Serializable]
public class SandboxVideAdSetting
{
    public string android_id;
    public string ios_id;
    public string ios_id_store;
    public string video_name;
    public string id;
    public int priority;
}
