/*
 * Holds the GSid, fbID and realName fields, each starting as an empty string rather than null.
 */
using UnityEngine;

[System.Serializable]
public class UserProfileData
{
    public string GSid = string.Empty;
    public string fbID = string.Empty;
    public string realName = string.Empty;

    public UserProfileData() { }
}
