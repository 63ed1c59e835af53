/*
 * Shop row for one item with exactly five upgrade levels. Init fills the name and icon from level
 * zero and subscribes to inventory-change messages. Each message reruns Refresh, which reads the
 * owned levels from the player inventory, tints those level images, and then shows either the next
 * price with an enabled buy button or the full-upgrade info. OnDestroy drops the subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiShopItem_Upgrade: MonoBehaviour
{
    public List<ShopInventory.ShopItem> upgradesData;
    public Animator iconAnimator;
    public Text nameLabel;
    public Text priceLabel;
    public Image iconRenderer;
    public Color     upgradedColor;

    public int currentUpgradeLevel;
    public int nextUpgradeLevel;

    public Button buyButton;

    /// <summary>
    /// Indexed in step with upgradesData, so it needs one image per upgrade level.
    /// </summary>
    public List<UnityEngine.UI.Image> upgradeLevelsImages = new List<UnityEngine.UI.Image>();

    public GameObject    priceDetails;
    public GameObject    fullUpgradeInfo;

    public void Init(List<ShopInventory.ShopItem> upgradesData)
    {
        // Starts the Loop animation at a random normalized point between 0 and 1.
        iconAnimator.Play("Loop", 0, Random.Range(0f, 1f));

        // Any count other than five logs an error, destroys this row and returns before the
        // listener is registered.
        if (upgradesData.Count != 5)
        {
            Debug.LogError("Not enough item upgrade levels ...");
            GameObject.Destroy(gameObject);
            return;
        }

        nameLabel.text = Language.Get(upgradesData[0].name);
        iconRenderer.sprite = GameData.Instance.GetIcon(upgradesData[0].tag);

        this.upgradesData = upgradesData;

        QuickCall<OnPlayerInventoryChangedMessage>.RegisterListener(OnPlayerInventoryChanged);

        Refresh();
    }

    public void OnButtonOpenBuyPopup()
    {
        // A value of -1 marks full upgrade, so no popup opens.
        if (nextUpgradeLevel != -1)
        {
            PopupManager.Instance.CreatePopup(PopupType.UpgradeItem, upgradesData[nextUpgradeLevel]);
        }
    }

    private void OnPlayerInventoryChanged(OnPlayerInventoryChangedMessage o)
    {
        Refresh();
    }

    private void Refresh()
    {
        currentUpgradeLevel = 0;
        nextUpgradeLevel = 0;

        // Counts owned levels into nextUpgradeLevel. With levels 0 and 1 owned it ends at 2, which
        // prices level 2. Owning level 4 sets it to -1.
        for (int i = 0; i < upgradesData.Count; i++)
        {
            if (GameData.Instance.playerInventory.GetItemQuantity(upgradesData[i].shortCode) != 0)
            {
                currentUpgradeLevel = i;
                upgradeLevelsImages[i].color = upgradedColor;

                if (currentUpgradeLevel < upgradesData.Count - 1)
                {
                    nextUpgradeLevel++;

                }
                else
                {
                    nextUpgradeLevel = -1;
                }

               
            }
        }

        // With nothing owned both stay 0, so level 0 is priced.
        if (nextUpgradeLevel != -1)
        {
            priceLabel.text = upgradesData[nextUpgradeLevel].currencyPrice.ToString();
            buyButton.interactable = true;
            priceDetails.SetActive(true);
            fullUpgradeInfo.SetActive(false);

        }
        else
        {
            buyButton.interactable = false;
            priceDetails.SetActive(false);
            fullUpgradeInfo.SetActive(true);
        }

     
    }


    private void OnDestroy()
    {
        QuickCall<OnPlayerInventoryChangedMessage>.RemoveListner(OnPlayerInventoryChanged);
    }

}
