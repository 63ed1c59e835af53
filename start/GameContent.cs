using UnityEngine;

namespace Start
{
    /// <summary>GameData's inspector content: the balance, skins, icons and message templates.</summary>
    public static partial class GameContent
    {
        public static void Fill(GameData data)
        {
            data.defaultShopIcon = Ui.Sprite("shop_icon");
            FillRun(data);
            FillShop(data);
            FillSocial(data);
        }
    }
}
