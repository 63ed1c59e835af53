/*
 * Builds the shop list each time the panel is shown and tears it down when hidden, so the cards
 * reflect the current shop inventory. Init creates cards under listContainer in a fixed order: the
 * mystery box if listed, every SINGLE_USE item, then one card per upgrade group. Magnet and
 * x2score use the powerup prefab; rocket, laser and robo use the rage mode prefab. Every created
 * card goes into _allCreatedItems, which OnHided destroys and clears. The IAP items are scene
 * objects that are only re-initialized.
 */
using System.Linq;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PanelShop : MView<UiPanelType>
{
    #region Public Fields

    public Text currentCoinsLabel, currentTokensLabel;

    public UiManager uiManager;

    public GameObject mysteryBoxShopItem;

    public GameObject singleUsePrefab;

    public GameObject upgradePowerupPrefab;

    public GameObject upgradeRageModePrefab;

    public Transform listContainer;

    /// <summary>
    /// Existing scene items, re-initialized on each show and never destroyed by this panel.
    /// </summary>
    public System.Collections.Generic.List<UiShopItem_IAP> iapItems = new System.Collections.Generic.List<UiShopItem_IAP>();
    #endregion

    #region Private Fields

    /// <summary>
    /// Cards created by Init; clearing this list on hide keeps each show from adding a second full
    /// set.
    /// </summary>
    private readonly System.Collections.Generic.List<GameObject> _allCreatedItems = new System.Collections.Generic.List<GameObject>();

    #endregion

    #region Public Fields

    public override UiPanelType Type => UiPanelType.Shop;

    #endregion

    #region Public Methods

    public override void Show()
    {
        QuickCall<OnPlayerCurrencyChangedMessage>.RegisterListener(this.OnPlayerCurrencyChanged);
        base.Show();
        this.Init();
    }

    private void Init()
    {
        this.OnPlayerCurrencyChanged(null);

        ShopInventory shop = MSingleton<GameData>.Instance.shopInventory;

        // Mystery Box
        ShopInventory.ShopItem mysteryboxItem = shop.availableItems.SingleOrDefault(o => o.shortCode == "_MYSTERY_BOX");

        // The mystery box card is only created when the shop lists that item.
        if (mysteryboxItem != null)
        {
            var createdItem = Instantiate(this.mysteryBoxShopItem, this.listContainer);
            this._allCreatedItems.Add(createdItem);
            createdItem.GetComponent<UiShopItem_MysteryBox>().Init(mysteryboxItem);
        }

        // Single use items
        var singleUseItems = shop.availableItems.Where(o => o.tag == "SINGLE_USE").ToList();

        foreach (ShopInventory.ShopItem singleUseItem in singleUseItems)
        {
            var createdItem = Instantiate(this.singleUsePrefab, this.listContainer);
            this._allCreatedItems.Add(createdItem);
            createdItem.GetComponent<UiShopItem_SingleUse>().Init(singleUseItem);
        }

        // Magnet upgrades
        var magnetUpgrades = shop.availableItems.Where(o => o.tag == ConstData.ITEM_CODES[InventoryItem.Magnet]).OrderBy(o => o.currencyPrice).ToList();
        {
            // Each upgrade group gets one card holding all its tiers, sorted by currencyPrice
            // ascending, e.g. prices 500, 100, 250 arrive as 100, 250, 500. A card is created even
            // when the group is empty.
            var createdItem = Instantiate(this.upgradePowerupPrefab, this.listContainer);
            this._allCreatedItems.Add(createdItem);
            createdItem.GetComponent<UiShopItem_Upgrade>().Init(magnetUpgrades);
        }

        // x2score upgrades
        var x2scoreUpgrades = shop.availableItems.Where(o => o.tag == ConstData.ITEM_CODES[InventoryItem.x2score]).OrderBy(o => o.currencyPrice).ToList();
        {
            var createdItem = Instantiate(this.upgradePowerupPrefab, this.listContainer);
            this._allCreatedItems.Add(createdItem);
            createdItem.GetComponent<UiShopItem_Upgrade>().Init(x2scoreUpgrades);
        }

        // rocket upgrades
        var rocketUpgrades = shop.availableItems.Where(o => o.tag == ConstData.ITEM_CODES[InventoryItem.Rocket]).OrderBy(o => o.currencyPrice).ToList();
        {
            // Rocket, laser and robo use the rage mode prefab, but Init still drives them through
            // UiShopItem_Upgrade.
            var createdItem = Instantiate(this.upgradeRageModePrefab, this.listContainer);
            this._allCreatedItems.Add(createdItem);
            createdItem.GetComponent<UiShopItem_Upgrade>().Init(rocketUpgrades);
        }

        // laser upgrades
        var laserUpgrades = shop.availableItems.Where(o => o.tag == ConstData.ITEM_CODES[InventoryItem.Laser]).OrderBy(o => o.currencyPrice).ToList();
        {
            var createdItem = Instantiate(this.upgradeRageModePrefab, this.listContainer);
            this._allCreatedItems.Add(createdItem);
            createdItem.GetComponent<UiShopItem_Upgrade>().Init(laserUpgrades);
        }

        // robo upgrades
        var roboUpgrades = shop.availableItems.Where(o => o.tag == ConstData.ITEM_CODES[InventoryItem.RoboRex]).OrderBy(o => o.currencyPrice).ToList();
        {
            var createdItem = Instantiate(this.upgradeRageModePrefab, this.listContainer);
            this._allCreatedItems.Add(createdItem);
            createdItem.GetComponent<UiShopItem_Upgrade>().Init(roboUpgrades);
        }

        foreach (UiShopItem_IAP iapItem in this.iapItems)
        {
            iapItem.Init();
        }
    }

    public void OnButtonClose()
    {
        this.uiManager.SwitchPanel(UiPanelType.InitScreen);
    }

    private void OnPlayerCurrencyChanged(OnPlayerCurrencyChangedMessage o)
    {
        this.currentCoinsLabel.text = MSingleton<GameData>.Instance.GetCurrency("_COINS").ToString();
        this.currentTokensLabel.text = MSingleton<GameData>.Instance.GetCurrency("_TOKENS").ToString();
    }

    public override void OnHided()
    {
        QuickCall<OnPlayerCurrencyChangedMessage>.RemoveListner(this.OnPlayerCurrencyChanged);
        foreach (GameObject createdItem in this._allCreatedItems)
        {
            Object.Destroy(createdItem);
        }

        // Emptied after the destroy loop so the next Show starts from an empty container.
        this._allCreatedItems.Clear();

        base.OnHided();
    }
    #endregion
}
