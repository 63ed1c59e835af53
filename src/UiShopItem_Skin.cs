/*
 * Drives one skin shop tile. Refresh derives a click action from the skin's state (owned and
 * selected, owned, purchasable, or neither) and sets the labels, icon, sprite and selector to
 * match. OnButtonSelect then acts on that stored action: it calls back into the owning panel to
 * select or purchase, or it shows an info popup. Before the first Refresh the action holds the
 * enum's first member, Select.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UiShopItem_Skin : MonoBehaviour
{
    public PanelSkins skinPanel;
    public string skinShortCode;

    public Text skinNameLabel;
    public Text skinStateLabel;
    public Image currencyIcon;
    public GameObject selector;

    public Image buySelectImage;
    public Sprite[] buySelectSprites;


    private ClickActionType clickAction;

    private enum ClickActionType
    {
        Select,
        Purchase,
        Custom,
        None
    }

    public void Refresh()
    {
        var skinManager = GameData.Instance.skinManagement;
        var skinData = skinManager.GetSkin(skinShortCode);

        // Resetting to a neutral state first keeps a tile whose skin changed state from showing a
        // stale selector or sprite.
        clickAction = ClickActionType.None;
        selector.SetActive(false);
        buySelectImage.sprite = buySelectSprites[0];

        // A skin code with no data hides the tile and leaves the click action at None.
        if (skinData == null)
        {
            Debug.LogError("Skin data dowsn't exist !");
            gameObject.SetActive(false);
            return;
        }

        skinNameLabel.text = Language.Get(skinShortCode + "_NAME");

        if (skinManager.HasOwn(skinData.ShortCodeString))
        {
            // The selected skin gets the second sprite and the selector, and clicking it only
            // reports that it is already selected.
            if (skinManager.currentSkinID == skinData.ShortCodeString)
            {
                clickAction = ClickActionType.None;
                currencyIcon.gameObject.SetActive(false);
                skinStateLabel.text = Language.Get("_SKIN_SELECTED");
                buySelectImage.sprite = buySelectSprites[1];
                selector.SetActive(true);
            }
            else
            {
                clickAction = ClickActionType.Select;
                currencyIcon.gameObject.SetActive(false);

                skinStateLabel.text = Language.Get("_SKIN_SELECT");
            }

            // Owned skins return here, so the shop lookup below never runs for them.
            return;
        }

        if (skinManager.IsAvailableForPurchase(skinData.ShortCodeString))
        {
            clickAction = ClickActionType.Purchase;

            currencyIcon.gameObject.SetActive(true);

            var shopItemData =
                GameData.Instance.shopInventory.availableItems.SingleOrDefault(o => o.shortCode == skinShortCode);
            // Currencies other than coins and tokens show progress as held/price. Example: holding
            // 4 against a price of 10 shows "4/10"; coins and tokens show only the price.
            if (shopItemData.currencyCode != "_COINS" && shopItemData.currencyCode != "_TOKENS")
            {
                skinStateLabel.text = GameData.Instance.GetCurrency(shopItemData.currencyCode) + "/" +
                                      shopItemData.currencyPrice;
            }
            else
            {
                skinStateLabel.text = shopItemData.currencyPrice.ToString();
            }


            currencyIcon.sprite = GameData.Instance.GetIcon("_CURRENCY" + shopItemData.currencyCode);
        }
        else
        {
            // Skins that are neither owned nor purchasable: the champion skin gets its label,
            // virtual goods are hidden, and any other skin keeps the text already on its label.
            clickAction = ClickActionType.Custom;
            currencyIcon.gameObject.SetActive(false);
            if (skinShortCode == "_SKIN_WINNER")
                skinStateLabel.text = Language.Get("_SKIN_CHAMPION_LABEL");
            else if (skinData.type == SkinType.VirtualGoods)
                gameObject.SetActive(false);
        }
    }

    public void ShowSkinInfo()
    {
        // The ability icon key and text key are both built from the skin's ability type and short
        // code.
        var ability = GameData.Instance.skinManagement.GetSkin(skinShortCode).abilityType;
        Sprite abilitySprite = GameData.Instance.GetIcon("Ability_" + ability);
        string abilityText = Language.Get("_ABILITY" + skinShortCode);
        CharacterInfoPopupData popupData = new CharacterInfoPopupData(abilityText, abilitySprite);
        PopupManager.Instance.CreatePopup(PopupType.CharacterInfo, popupData);
    }

    public void OnButtonSelect()
    {
        switch (clickAction)
        {
            case ClickActionType.Select:
                skinPanel.SelectSkin(skinShortCode);
                break;
            case ClickActionType.Purchase:
                var shopItemData =
                    GameData.Instance.shopInventory.availableItems.SingleOrDefault(o => o.shortCode == skinShortCode);
                // A skin missing from the available items makes this click do nothing.
                if (shopItemData != null)
                {
                    // The balance is checked locally before the confirmation popup. Example: 80
                    // coins against a price of 100 shows the info popup and starts no purchase.
                    if (GameData.Instance.GetCurrency(shopItemData.currencyCode) < shopItemData.currencyPrice)
                    {
                        PopupManager.Instance.CreateInfoPopup(Language.Get("_NO_MONEY_NO_HONEY"));
                        return;
                    }

                    skinPanel.PurchaseSkin(skinShortCode);
                }

                break;
            case ClickActionType.Custom:
                if (skinShortCode == "_SKIN_WINNER")
                {
                    // Builds an OK-only popup: an empty second button label and a confirm action
                    // that does nothing.
                    var popupdata = new SimplePopupData(
                        Language.Get("_SKIN_LOCKED_TITLE"),
                        Language.Get("_SKIN_LOCKED_TURNAMENT_BODY"),
                        Language.Get("_OK"),
                        string.Empty,
                        () => { },
                        null
                    );
                    PopupManager.Instance.CreatePopup(PopupType.SimplePopup, popupdata);
                }

                break;
            case ClickActionType.None:
                PopupManager.Instance.CreateInfoPopup(Language.Get("_SKIN_ALREADY_SELECTED"));
                break;
        }
    }
}
