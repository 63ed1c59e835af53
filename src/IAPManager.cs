/*
 * Registers nine consumable products with Unity Purchasing, keeps the store controller it returns,
 * and carries each purchase from the request to the backend and back to the UI. BuyProductID
 * checks that the store is ready, shows a waiting screen, records the requested ID and starts the
 * purchase. The store then calls ProcessPurchase or OnPurchaseFailed. ProcessPurchase forwards
 * only a product matching the recorded ID: it looks the product up in the shop inventory, then
 * sends it to the backend, by ID alone in the editor or with receipt data on Android and iOS.
 * Backend results arrive at OnIapTransactionDone, which broadcasts an event, shows a result popup
 * and removes the waiting screen.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MSingleton<IAPManager>, IStoreListener
{
    /// <summary>
    /// Static, so a controller set by OnInitialized is shared by every instance, and Start skips
    /// initialization once it exists.
    /// </summary>
    static IStoreController             m_StoreController;
    static IExtensionProvider           m_StoreExtensionProvider;
    
    // Instance
    private GameObject                  _currentWaitingPopup;
    /// <summary>
    /// Empty until BuyProductID records a request. ProcessPurchase compares incoming product IDs
    /// against it.
    /// </summary>
    private string                      _currentPurchaseID = string.Empty;
    
    // Products IDs
    private const string kProductCoinPackageS               = "coin_package_s";
    private const string kProductCoinPackageM               = "coin_package_m";
    private const string kProductCoinPackageL               = "coin_package_l";
    private const string kProductCoinPackageXL              = "coin_package_xl";
    private const string kProductGemPackageS                = "gem_package_s";
    private const string kProductGemPackageM                = "gem_package_m";
    private const string kProductGemPackageL                = "gem_package_l";
    private const string kProductGemPackageXL               = "gem_package_xl";
    private const string kProductRevive                     = "revive_item";

    void Start()
    {
        if (m_StoreController == null)
        { 
            InitializePurchasing();
        }
    }

    // Initialize
    public void InitializePurchasing() 
    {
        // Both store fields set means initialization already succeeded, so building and
        // registering the products again is skipped.
        if (IsInitialized())
        {
            return;
        }
        
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        builder.AddProduct(kProductCoinPackageS, ProductType.Consumable);
        builder.AddProduct(kProductCoinPackageM, ProductType.Consumable);
        builder.AddProduct(kProductCoinPackageL, ProductType.Consumable);
        builder.AddProduct(kProductCoinPackageXL, ProductType.Consumable);
        builder.AddProduct(kProductGemPackageS, ProductType.Consumable);
        builder.AddProduct(kProductGemPackageM, ProductType.Consumable);
        builder.AddProduct(kProductGemPackageL, ProductType.Consumable);
        builder.AddProduct(kProductGemPackageXL, ProductType.Consumable);
        builder.AddProduct(kProductRevive, ProductType.Consumable);
        
        // Runs asynchronously and reports back to this object through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both fields are assigned together in OnInitialized, so they are either both set or both
        // null.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            
            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // Replaces any earlier waiting screen so that only one is tracked and later
                // destroyed.
                if (_currentWaitingPopup != null)
                {
                    Destroy(_currentWaitingPopup);
                }
                _currentWaitingPopup = MSingleton<PopupManager>.Instance.CreateWaitingScreen(Language.Get("_PROCESSING"), false);
                // Recorded before InitiatePurchase so that ProcessPurchase can recognise the
                // callback for this request.
                _currentPurchaseID = productId;
                
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_ERROR"));
            }
        }
        else
        {
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_ERROR"));
        }
    }

    // Purchases

    // Event when purchase is completed
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
    {
        // A callback whose product ID differs from the recorded one is still reported Complete,
        // but it is not sent to the backend.
        if (_currentPurchaseID == args.purchasedProduct.definition.id)
        {
            ProcessPurchaseVersion4(args);
            return PurchaseProcessingResult.Complete;
        }
        return PurchaseProcessingResult.Complete;
    }

    // Ways of purchasing
    private void ProcessPurchaseVersion4(PurchaseEventArgs args)
    {
        // Store product IDs match shop items by shortCode. With no matching item, the purchase is
        // reported as failed.
        ShopInventory.ShopItem shopItem = MSingleton<GameData>.Instance.shopInventory.availableItems.Find(i => i.shortCode == args.purchasedProduct.definition.id);

        if (shopItem == null)
        {
            OnIapTransactionDone(false, args.purchasedProduct.definition.id);
            return;
        }

        // In the editor the receipt is not parsed, and the backend receives only the product ID.
        if (Application.isEditor)
        {
            MSingleton<BackendController>.Instance.ProcessIapPurchase(args.purchasedProduct.definition.id, OnIapTransactionDone);
            return;
        }

        // Parses the store receipt into the Android signature and data and the iOS receipt used by
        // the branches below.
        PurchaseData purchaseData = new PurchaseData(args.purchasedProduct.receipt);
        
        if (Application.platform == RuntimePlatform.Android)
        {
            BackendApiCalls.PurchaseIapGoodsAndroid(shopItem.shortCode, purchaseData.inAppDataAndroidSignature, purchaseData.inAppPurchaseAndroidData, OnIapTransactionDone);
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            BackendApiCalls.PurchaseIapGoodsIos(shopItem.shortCode, purchaseData.receiptIos, OnIapTransactionDone);
            return;
        }
    }
    
    private void OnIapTransactionDone(bool success, string itemID)
    {
        // Listeners get the event before any popup appears, on success and on failure alike.
        QuickCall<OnIapPurchased>.Invoke(new OnIapPurchased(itemID, success));
        
        if (success)
        {
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_ITEM_PURCHASED"));
        }
        else
        {
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.Error, new ErrorPopupData("IAP Purchase Failed, Please Contact our support "));
        }

        // Removes the waiting screen created in BuyProductID.
        if (_currentWaitingPopup != null)
        {
            Destroy(_currentWaitingPopup); 
        }
    }

    // Event when Purchase fails
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // The failure reason is not shown. The player sees a generic error, and the waiting screen
        // is removed.
        MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_ERROR"));
        
        if (_currentWaitingPopup != null)
        {
            Destroy(_currentWaitingPopup); 
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController           = controller;
        m_StoreExtensionProvider    = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Returns null before initialization has succeeded. UiShopItem_IAP relies on this to hide its
    /// entry.
    /// </summary>
    public Product GetIAPItemData(string itemID)
    {
        if (m_StoreController == null)
        {
            return null;
        }

        Product iapItemData = m_StoreController.products.WithID(itemID);
        
        return iapItemData;
    }
}
