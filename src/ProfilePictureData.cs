/*
 * Caches profile pictures by user ID. GetProfilePicture answers from the cache when an entry
 * exists. Otherwise it asks FacebookHelper for the picture, and the result is first stored through
 * AddUpdateEntry and then handed to the caller. Both methods ignore null or empty IDs, and in that
 * case the caller's callback never runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ProfilePictureData
{
    public List<ProfilePictureEntry> data = new List<ProfilePictureEntry>();

    public ProfilePictureData()
    { }

    public void AddUpdateEntry(string userID, Texture2D picture)
    {
        if (string.IsNullOrEmpty(userID))
            return;

        var entry = data.SingleOrDefault(o => o.userID == userID);
        if (entry == null)
            data.Add(new ProfilePictureEntry(userID, picture));
        else
            entry.picture = picture;
    }

    public void GetProfilePicture(string userID, System.Action<string, Texture2D> callback)
    {
        if (string.IsNullOrEmpty(userID))
            return;

        var entry = data.SingleOrDefault(o => o.userID == userID);

        if (entry != null)
        {
            if (callback != null)
                callback(userID, entry.picture);
        }
        else
        {
            // Combined delegates run in order of addition, so the cache is updated before the
            // caller sees the picture. No entry exists until the fetch answers, so repeated
            // requests made before then each start a fetch.
            System.Action<string, Texture2D> newCallback = AddUpdateEntry;
            if (callback != null)
                newCallback += callback;

            MSingleton<FacebookHelper>.Instance.GetUserProfilePicture(userID, newCallback);
        }
    }
}

[System.Serializable]
public class ProfilePictureEntry
{
    public string userID;
    public Texture2D picture;

    public ProfilePictureEntry(string userID, Texture2D picture)
    {
        this.userID = userID;
        this.picture = picture;
    }
}
