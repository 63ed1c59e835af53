/*
 * Shows the global and friends leaderboards as tabs, fetching the lists each time the panel is
 * shown and filling each tab's container as the backend answers. CategoryTab toggles one tab's
 * body, button and colors together. ShowCategory hides every tab before showing the one whose id
 * matches, and the panel opens on GLOBAL. Rows from either response go into one shared list that
 * OnHided destroys. The loading indicators that the responses turn off are turned back on there,
 * so every show starts empty. The friends list is only requested when a login is connected.
 */
using System.Collections.Generic;
using System.Linq;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CategoryTab
{
    #region Public Fields
    // Tab id
    public string id;

    // GAME Object included in this tab
    public GameObject body;

    // Tab button text
    public Text btnText;

    // Button image
    public Image btnImage;

    // Button control in order rest his interactable functionality
    public Button btn;

    // Image button color in selected (show tab) mode
    public Color imageSelected;

    // Image button color in unselected (hide tab) mode
    public Color imageUnselected;

    // Text color in selected (show tab) mode
    public Color textSelected;

    // Text color in unselected (hide tab) mode
    public Color textUnselected;

    /// <summary>
    /// Parent transform for the rows created when this tab's leaderboard arrives.
    /// </summary>
    public Transform listContainer;

    #endregion

    #region Public Methods
    /// <summary>
    /// The selected tab's button is made non-interactable so it cannot be chosen again; Hide
    /// restores it.
    /// </summary>
    public void Show()
    {
        body.SetActive(true);
        btnText.color = textSelected;
        btnImage.color = imageSelected;
        btn.interactable = false;
    }

    public void Hide()
    {
        body.SetActive(false);
        btnText.color = textUnselected;
        btnImage.color = imageUnselected;
        btn.interactable = true;
    }
    #endregion
}

public class PanelLeaderboard : MView<UiPanelType>
{
    #region Public Fields
    public List<CategoryTab> categories = new List<CategoryTab>();

    public UiManager uiManager;

    public GameObject listEntryPrefab;

    public GameObject entrySeperatorPrefab;

    public GameObject globalIndicator;

    public GameObject friendIndicator;

    public GameObject guestModeInfo;

    public GameObject inviteFriendsBtn;

    #endregion


    /// <summary>
    /// Every row and separator created for either tab, kept so OnHided can destroy them all.
    /// </summary>
    private readonly List<GameObject> _allLeaderboardEntries = new List<GameObject>();

    #region Public Fields

    public override UiPanelType Type => UiPanelType.LeaderBoard;

    #endregion

    #region Public Methods

    public override void OnShowed()
    {
        // Requested before the tab is chosen, so the callback may arrive later and fill a
        // container that is already visible.
        MSingleton<BackendController>.Instance.GetGlobalLeaderBoard(this.OnGlobalListDownloaded);

        if (GameData.IS_CONNECTED_TO_FACBOOK)
        {
            MSingleton<BackendController>.Instance.GetFriendLeaderBoard(this.OnFriendlListDownloaded);
            this.guestModeInfo.SetActive(false);
            this.inviteFriendsBtn.SetActive(true);
        }
        else
        {
            this.guestModeInfo.SetActive(true);
            // Without a connection the friends indicator is turned off here, since no friends
            // response will arrive to do it.
            this.friendIndicator.SetActive(false);
            this.inviteFriendsBtn.SetActive(false);
        }

        this.ShowCategory("GLOBAL");

        base.OnShowed();
    }

    public void ShowCategory(string categoryID)
    {
        this.categories.ForEach(o => o.Hide());
        // Matching is by id; the ids used by this panel are GLOBAL and FRIENDS.
        this.categories.SingleOrDefault(o => o.id == categoryID).Show();
    }

    #region Loaded Callback
    private void OnGlobalListDownloaded(GetLeaderBoardDataResponse data)
    {
        CategoryTab global = this.categories.SingleOrDefault(o => o.id == "GLOBAL");
        // The indicator is turned off as soon as a response arrives, even a failed one; OnHided
        // turns it back on.
        this.globalIndicator.SetActive(false);
        if (!data.success)
        {
            return;
        }

        // A null entry becomes a separator row, so [A, B, null, X] renders two rows, a separator
        // and one more row, in that order.
        foreach (LeaderboardEntry entry in data.leaderboard)
        {
            if (entry != null)
            {
                GameObject listEntry = Instantiate(this.listEntryPrefab, global.listContainer);
                listEntry.GetComponent<UiLeaderboardEntry>().Init(entry);
                this._allLeaderboardEntries.Add(listEntry);
            }
            else
            {
                GameObject entrySeperator = Instantiate(this.entrySeperatorPrefab, global.listContainer);
                this._allLeaderboardEntries.Add(entrySeperator);
            }
        }
    }

    private void OnFriendlListDownloaded(GetLeaderBoardDataResponse data)
    {
        CategoryTab friends = this.categories.SingleOrDefault(o => o.id == "FRIENDS");
        this.friendIndicator.SetActive(false);
        if (!data.success)
        {
            return;
        }

        // Each friends entry becomes a row; this list has no separator case.
        foreach (LeaderboardEntry entry in data.leaderboard)
        {
            GameObject listEntry = Instantiate(this.listEntryPrefab, friends.listContainer);
            listEntry.GetComponent<UiLeaderboardEntry>().Init(entry);
            this._allLeaderboardEntries.Add(listEntry);
        }
    }

    #endregion

    #region UI Buttns
    public void OnButtonInvireFriends()
    {
        MSingleton<FacebookHelper>.Instance.OpenFBInviteFriendsPopup();
    }

    public void OnButtonClose()
    {
        this.uiManager.SwitchPanel(UiPanelType.InitScreen);
    }

    public void OnButtonConnect()
    {
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.FbLoginBonusPopup, new FbLoginBonusPopupData());
    }
    #endregion

    public override void OnHided()
    {
        foreach (GameObject leaderboardEntry in this._allLeaderboardEntries)
        {
            Destroy(leaderboardEntry);
        }

        // Cleared after destroying so the next show starts with no stale references.
        this._allLeaderboardEntries.Clear();

        this.globalIndicator.SetActive(true);
        this.friendIndicator.SetActive(true);

        this.categories.ForEach(o => o.Hide());

        base.OnHided();
    }
    #endregion
}
