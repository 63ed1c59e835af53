using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The shop and skins panels, and the menu's upgrade buttons.</summary>
    public static partial class Scene1
    {
        /// <summary>The power-ups with upgrade levels, in the shop's order.</summary>
        static readonly InventoryItem[] Upgradable = { InventoryItem.Magnet, InventoryItem.x2score, InventoryItem.Rocket, InventoryItem.Laser, InventoryItem.RoboRex };
        /// <summary>The store packs of IAPManager that the shop offers.</summary>
        static readonly string[] StorePacks = { "coin_package_s", "coin_package_m", "coin_package_l", "coin_package_xl", "gem_package_s", "gem_package_m", "gem_package_l", "gem_package_xl" };

        static void BuildShop(Ctx c)
        {
            var shop = c.Panel<PanelShop>(UiPanelType.Shop, "Shop");
            shop.uiManager = c.ui;
            shop.currentCoinsLabel = Ui.Text(shop.transform, "Coins");
            shop.currentTokensLabel = Ui.Text(shop.transform, "Tokens");
            shop.listContainer = Ui.Obj("List", shop.transform).transform;
            shop.mysteryBoxShopItem = Ui.Prefab(MysteryBoxRow);
            shop.singleUsePrefab = Ui.Prefab(SingleUseRow);
            shop.upgradePowerupPrefab = Ui.Prefab(() => UpgradeRow("UpgradePowerup"));
            shop.upgradeRageModePrefab = Ui.Prefab(() => UpgradeRow("UpgradeRageMode"));
            var packs = Ui.Obj("StorePacks", shop.transform).transform;
            shop.iapItems = StorePacks.Select(id => IapRow(packs, id)).ToList();
            Ui.Button(shop.transform, shop, "OnButtonClose");

            var skins = c.Panel<PanelSkins>(UiPanelType.Skins, "Skins");
            skins.uiManager = c.ui;
            skins.currentCoinsLabel = Ui.Text(skins.transform, "Coins");
            skins.currentTokensLabel = Ui.Text(skins.transform, "Tokens");
            var list = Ui.Obj("List", skins.transform).transform;
            skins.skinUiItems = Enum.GetNames(typeof(SkinCode)).Select(code => SkinRow(list, skins, code)).ToList();
            Ui.Button(skins.transform, skins, "OnButtonClose");

            var menu = (PanelInit)c.views[UiPanelType.InitScreen];
            menu.updateBtns = Upgradable.Select(item => UpgradeButton(menu.transform, item)).ToList();
        }

        static Image Icon(Transform parent, out Animator animator)
        {
            var icon = Ui.Image(parent, "Icon");
            animator = icon.gameObject.AddComponent<Animator>();
            return icon;
        }

        static GameObject MysteryBoxRow()
        {
            var row = Ui.Obj("MysteryBoxItem").AddComponent<UiShopItem_MysteryBox>();
            row.iconRenderer = Icon(row.transform, out row.iconAnimator);
            row.nameLabel = Ui.Text(row.transform, "Name");
            row.priceLabel = Ui.Text(row.transform, "Price");
            Ui.Button(row.transform, row, "OnClick");
            return row.gameObject;
        }

        static GameObject SingleUseRow()
        {
            var row = Ui.Obj("SingleUseItem").AddComponent<UiShopItem_SingleUse>();
            row.iconRenderer = Icon(row.transform, out row.iconAnimator);
            row.nameLabel = Ui.Text(row.transform, "Name");
            row.currentAmountLabel = Ui.Text(row.transform, "Owned");
            row.priceLabel = Ui.Text(row.transform, "Price");
            Ui.Button(row.transform, row, "OnClick");
            return row.gameObject;
        }

        static GameObject UpgradeRow(string name)
        {
            var row = Ui.Obj(name).AddComponent<UiShopItem_Upgrade>();
            var t = row.transform;
            row.iconRenderer = Icon(t, out row.iconAnimator);
            row.nameLabel = Ui.Text(t, "Name");
            row.upgradedColor = Color.green;
            row.upgradeLevelsImages = Enumerable.Range(1, 5).Select(i => Ui.Image(t, "Level" + i)).ToList();
            row.priceDetails = Ui.Obj("PriceDetails", t);
            row.priceLabel = Ui.Text(row.priceDetails.transform, "Price");
            row.fullUpgradeInfo = Ui.Obj("FullUpgrade", t);
            Ui.Text(row.fullUpgradeInfo.transform, "FullLabel", "Max");
            row.buyButton = Ui.Button(t, row, "OnButtonOpenBuyPopup");
            return row.gameObject;
        }

        static UiShopItem_IAP IapRow(Transform parent, string id)
        {
            var row = Ui.Add<UiShopItem_IAP>(id, parent);
            row.iapItemID = id;
            row.itemName = Ui.Text(row.transform, "Name");
            row.itemDescription = Ui.Text(row.transform, "Description");
            row.itemPrice = Ui.Text(row.transform, "Price");
            Ui.Button(row.transform, row, "OnButtonBuy");
            return row;
        }

        static UiShopItem_Skin SkinRow(Transform parent, PanelSkins panel, string code)
        {
            var row = Ui.Add<UiShopItem_Skin>(code, parent);
            var t = row.transform;
            row.skinPanel = panel;
            row.skinShortCode = code;
            row.skinNameLabel = Ui.Text(t, "Name");
            row.skinStateLabel = Ui.Text(t, "State");
            row.currencyIcon = Ui.Image(t, "CurrencyIcon");
            row.selector = Ui.Obj("Selector", t);
            row.buySelectImage = Ui.Button(t, row, "OnButtonSelect").GetComponent<Image>();
            row.buySelectSprites = new[] { Ui.Sprite("skin_buy_select"), Ui.Sprite("skin_selected") };
            Ui.Button(t, row, "ShowSkinInfo");
            return row;
        }

        static UiControllPanelUpgradeBtn UpgradeButton(Transform parent, InventoryItem item)
        {
            var b = Ui.Add<UiControllPanelUpgradeBtn>("Upgrade" + item, parent);
            b.itemType = item;
            b.upgradedColor = Color.green;
            Ui.Text(b.transform, "Item", item.ToString());
            b.upgradeBar = Enumerable.Range(1, 5).Select(i => Ui.Image(b.transform, "Bar" + i)).ToList();
            b.button = Ui.Button(b.transform, b, "OnBtnOpenUpdatePopup");
            return b;
        }
    }
}

namespace Start
{
    /// <summary>The shop's popups: buying an item, an upgrade or a mystery box, opening the box, the confirmation and the skin's info.</summary>
    public static partial class Popups
    {
        static IEnumerable<BasePopup> ShopPopups() => new BasePopup[] { BuyItem(), UpgradeItem(), BuyMysteryBox(), MysteryBox(), Simple(), CharacterInfo() };

        static BasePopup BuyItem()
        {
            var p = Ui.Popup<BuySingleItemPopup>(PopupType.BuyItem);
            var t = p.transform;
            p.icon = Ui.Image(t, "Icon");
            p.title = Ui.Text(t, "Title");
            p.desctiption = Ui.Text(t, "Description");
            p.priceLabel = Ui.Text(t, "Price");
            p.currentCoinsLabel = Ui.Text(t, "Coins");
            Ui.Button(t, p, "OnButtonRemove");
            Ui.Button(t, p, "OnButtonAdd");
            p.btnBuyLabel = Ui.Text(Ui.Button(t, p, "OnBtnConfirm").transform, "BuyLabel");
            Ui.Button(t, p, "OnButtonClose");
            p.sounds = Sounds();
            return p;
        }

        static BasePopup UpgradeItem()
        {
            var p = Ui.Popup<BuyItemUpgradePopup>(PopupType.UpgradeItem);
            var t = p.transform;
            p.icon = Ui.Image(t, "Icon");
            p.title = Ui.Text(t, "Title");
            p.desctiption = Ui.Text(t, "Description");
            p.priceLabel = Ui.Text(t, "Price");
            p.currentCoinsLabel = Ui.Text(t, "Coins");
            p.upgradeBtnLabel = Ui.Text(Ui.Button(t, p, "OnBtnConfirm").transform, "UpgradeLabel");
            Ui.Button(t, p, "OnButtonClose");
            p.sounds = Sounds();
            return p;
        }

        /// <summary>The voices a purchase popup plays: for the item (short code or tag), when done, when the money is short.</summary>
        static List<PurchaseSound> Sounds()
        {
            PurchaseSound Sound(string code, E_SfxVoiceType first, int count) =>
                new PurchaseSound { shortCode = code, randomType = Enumerable.Range((int)first, count).Select(i => (E_SfxVoiceType)i).ToArray() };
            return new List<PurchaseSound>
            {
                Sound("PurchaseDone", E_SfxVoiceType.PurchaseDone_1, 4), Sound("NoMoney", E_SfxVoiceType.PurchaseFail_1, 4),
                Sound("_SHIELD", E_SfxVoiceType.Shield_1, 3), Sound("_MAGNET", E_SfxVoiceType.Magnet_1, 3),
                Sound("_2xSCORE", E_SfxVoiceType.DoubleScore_1, 3), Sound("_LASER", E_SfxVoiceType.Laser_1, 4),
                Sound("_ROCKET", E_SfxVoiceType.Rocket_1, 4), Sound("_ROBOREX", E_SfxVoiceType.RoboRex_1, 2)
            };
        }

        static BasePopup BuyMysteryBox()
        {
            var p = Ui.Popup<BuyMysteryBoxPopup>(PopupType.BuyMysteryBox);
            Ui.Text(p.transform, "Title", "Mystery box");
            p.buyBtnLabel = Ui.Text(Ui.Button(p.transform, p, "OnBtnBuy").transform, "BuyLabel");
            Ui.Button(p.transform, p, "OnBtnClose");
            return p;
        }

        /// <summary>The box cracks one sprite a tap; the tap after the last sprite shows the reward.</summary>
        static BasePopup MysteryBox()
        {
            var p = Ui.Popup<MysteryBoxPopup>(PopupType.MysteryBox);
            p.openPanel = Ui.Obj("OpenPanel", p.transform);
            var open = p.openPanel.transform;
            Ui.Text(open, "Hint", "Tap the box to open it");
            p.mysteryBoxIcon = Ui.Image(open, "Box");
            p.mysteryBoxIconAnimator = p.mysteryBoxIcon.gameObject.AddComponent<Animator>();
            p.mysteryBoxIconSprites = new[] { Ui.Sprite("box_crack_1"), Ui.Sprite("box_crack_2"), Ui.Sprite("box_crack_3") };
            Ui.Button(open, p, "OnButtonOpen");
            p.rewardPanel = Ui.Obj("RewardPanel", p.transform);
            p.rewardPanel.SetActive(false);
            var reward = p.rewardPanel.transform;
            p.rewardIcon = Ui.Image(reward, "RewardIcon");
            p.rewardNameLabel = Ui.Text(reward, "Reward");
            p.claimAndCloseBtn = Ui.Button(reward, p, "OnButtonClose");
            p.claimAndCloseBtn.interactable = false;
            p.tapToCloseLabel = Ui.Text(reward, "TapToClose", "Tap to claim");
            p.tapToCloseLabel.enabled = false;
            return p;
        }

        static BasePopup Simple()
        {
            var p = Ui.Popup<SimplePopup>(PopupType.SimplePopup);
            p.titleLabel = Ui.Text(p.transform, "Title");
            p.bodyLabel = Ui.Text(p.transform, "Body");
            var yes = Ui.Button(p.transform, p, "OnBtnPositive");
            p.btnPositive = yes.gameObject;
            p.positiveBtnLabel = Ui.Text(yes.transform, "PositiveLabel");
            var no = Ui.Button(p.transform, p, "OnBtnNegative");
            p.btnNegative = no.gameObject;
            p.negativeBtnLabel = Ui.Text(no.transform, "NegativeLabel");
            return p;
        }

        static BasePopup CharacterInfo()
        {
            var p = Ui.Popup<CharacterInfoPopup>(PopupType.CharacterInfo);
            p.icon = Ui.Image(p.transform, "AbilityIcon");
            p.label = Ui.Text(p.transform, "Ability");
            Ui.Button(p.transform, p, "OnBtnClose");
            return p;
        }
    }

    public static partial class GameContent
    {
        /// <summary>
        /// The icons the shop asks for: items and upgrade tags, currencies ("_CURRENCY" + code),
        /// mystery-box rewards (code + "_HIGH") and abilities ("Ability_" + type); codes that an
        /// earlier fill gave an icon are left as they are.
        /// </summary>
        static void FillShop(GameData data)
        {
            var codes = ConstData.ITEM_CODES.Values.Append("_MYSTERY_BOX")
                .Concat(ConstData.CURRENCIES.Select(c => "_CURRENCY" + c))
                .Concat(ConstData.CURRENCIES.Append("_SHIELD").Select(c => c + "_HIGH"))
                .Concat(Enum.GetNames(typeof(ActiveAbilityType)).Select(a => "Ability_" + a));
            foreach (string code in codes.Where(c => !data.icons.Any(i => i.shortCode == c)).ToList())
                data.icons.Add(new ItemIcon { shortCode = code, sprite = Ui.Sprite(code) });
        }
    }
}
