/*
 * Fills a shop entry's name, description and price from the store product for iapItemID. It hides
 * the entry when no product is returned and passes buy clicks to IAPManager.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UiShopItem_IAP : MonoBehaviour
{
    public string                   iapItemID;
    
    public Text                     itemName;
    public Text                     itemDescription;
    public Text                     itemPrice;
    
    private Product                 _productData;

    public void Init()
    {
         // Null if the store has not finished initializing, so calling Init too early hides the
         // entry.
         _productData = MSingleton<IAPManager>.Instance.GetIAPItemData(iapItemID);

         if (_productData == null)
         {
             this.gameObject.SetActive(false);
             return;
         }
         
         // Localization keys use the store-specific ID, which may differ from iapItemID.
         string key = _productData.definition.storeSpecificId;

         itemName.text          = Language.Get($"_IAP_NAME_{key}");
         itemDescription.text   = Language.Get($"_IAP_DESC_{key}");
         itemPrice.text         = _productData.metadata.localizedPriceString;
         
         this.gameObject.SetActive(true);
    }

    public void OnButtonBuy()
    {
        MSingleton<IAPManager>.Instance.BuyProductID(iapItemID);
    }
}
