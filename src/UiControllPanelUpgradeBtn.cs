/*
 * Drives the upgrade button for one power-up. Refresh colours the bar segment of each owned
 * upgrade tier, works out the next tier to offer, and disables the button once the last tier is
 * owned; a click opens the upgrade popup for that next tier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiControllPanelUpgradeBtn : MonoBehaviour
{
    public InventoryItem itemType;
    public List<Image> upgradeBar;
    public Button button;

    private int _currentUpgradeLevel;
    private int _nextUpgradeLevel;

    public List<ShopInventory.ShopItem> _upgradesData;
    public Color upgradedColor;

    public void Refresh()
    {
        // Example with 3 tiers and the first two owned: i=0 sets current 0 and next 1, and i=1
        // sets current 1 and next 2. Owning tier 2 as well sets next to -1. upgradeBar needs at
        // least as many images as there are tiers.
        _upgradesData = GameData.Instance.shopInventory.GetUpgradeItemsForPowerp(itemType);
        _currentUpgradeLevel = 0;
        _nextUpgradeLevel = 0;
        for (int i = 0; i < _upgradesData.Count; i++)
        {
            if (GameData.Instance.playerInventory.GetItemQuantity(_upgradesData[i].shortCode) != 0)
            {
                _currentUpgradeLevel = i;
                upgradeBar[i].color = upgradedColor;
                if (_currentUpgradeLevel < _upgradesData.Count - 1)
                    _nextUpgradeLevel++;
                else
                {
                    _nextUpgradeLevel = -1;
                }
            }
        }

        button.interactable = _nextUpgradeLevel != -1;
    }

    public void OnBtnOpenUpdatePopup()
    {
        // Relies on the button being non-interactable whenever the next level is -1.
        PopupManager.Instance.CreatePopup(PopupType.UpgradeItem, _upgradesData[_nextUpgradeLevel]);
    }
}
