using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The shop and skins panels.</summary>
    public static partial class Scene1
    {
        static void BuildShop(Ctx c)
        {
            var shop = c.Panel<PanelShop>(UiPanelType.Shop, "Shop");
            shop.uiManager = c.ui;
            shop.currentCoinsLabel = Ui.Text(shop.transform, "Coins");
            shop.currentTokensLabel = Ui.Text(shop.transform, "Tokens");
            shop.listContainer = Ui.Obj("List", shop.transform).transform;
            Ui.Button(shop.transform, shop, "OnButtonClose");

            var skins = c.Panel<PanelSkins>(UiPanelType.Skins, "Skins");
            skins.uiManager = c.ui;
            skins.currentCoinsLabel = Ui.Text(skins.transform, "Coins");
            skins.currentTokensLabel = Ui.Text(skins.transform, "Tokens");
            Ui.Button(skins.transform, skins, "OnButtonClose");
        }
    }
}

namespace Start
{
    public static partial class Popups
    {
        static System.Collections.Generic.IEnumerable<BasePopup> ShopPopups() => new BasePopup[0];
    }

    public static partial class GameContent
    {
        /// <summary>The item icons.</summary>
        static void FillShop(GameData data) { }
    }
}
