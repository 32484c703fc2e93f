/*
 * Runs in-app purchasing through Unity IAP for a fixed table of consumable products and reports
 * results to a single callback. StartIntitializePurchaser registers each table entry with the
 * store, and OnInitialized stores the controller and copies each available product's localized
 * price into its entry. BuyProduct records the callback, maps a product name to its store id and
 * starts the purchase. ProcessPurchase or OnPurchaseFailed answer later through that callback, and
 * immediate failures answer through it at once. The index getters read the table by each entry's
 * order.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener {
    #region VARIABLE_SETUP
    /// <summary>
    /// Static, so the controller and extensions are shared by all Purchaser instances;
    /// IsInitialized needs both of them set.
    /// </summary>
    private static IStoreController   m_StoreController;

    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Only the callback from the latest BuyProduct is kept, and every later result goes to it.
    /// </summary>
    private UnityEngine.Events.UnityAction<PurchaseStatus, string, ShopElement> CompleteMethod;

    /// <summary>
    /// Entries are fixed at creation; OnInitialized fills in price, priceString and isoCurrencyCode
    /// for products the store reports as available.
    /// </summary>
    ShopElement[] shopElements = {
        new ShopElement(ShopProductNames.RookiePack, "com.qualelix.airportsimulator.rookiepack", ProductType.Consumable, 30000),
        new ShopElement(ShopProductNames.InvestorPack, "com.qualelix.airportsimulator.investorpack", ProductType.Consumable, 80000),
        new ShopElement(ShopProductNames.ManagerPack, "com.qualelix.airportsimulator.managerpack", ProductType.Consumable, 200000),
        new ShopElement(ShopProductNames.TycoonPack, "com.qualelix.airportsimulator.tycoonpack", ProductType.Consumable, 600000),
        new ShopElement(ShopProductNames.UltimateMogulPack, "com.qualelix.airportsimulator.ultimatemogulpack", ProductType.Consumable, 2000000),

        new ShopElement(ShopProductNames.RookiePackHC, "com.qualelix.airportsimulator.rookiepackhc", ProductType.Consumable, 100),
        new ShopElement(ShopProductNames.InvestorPackHC, "com.qualelix.airportsimulator.investorpackhc", ProductType.Consumable, 300),
        new ShopElement(ShopProductNames.ManagerPackHC, "com.qualelix.airportsimulator.managerpackhc", ProductType.Consumable, 1000),
        new ShopElement(ShopProductNames.TycoonPackHC, "com.qualelix.airportsimulator.tycoonpackhc", ProductType.Consumable, 3000),
        new ShopElement(ShopProductNames.UltimateMogulPackHC, "com.qualelix.airportsimulator.ultimatemogulpackhc", ProductType.Consumable, 10000),

        new ShopElement(ShopProductNames.SpecialOffer, "com.qualelix.airportsimulator.combomogul", ProductType.Consumable, 10000),
    };
    
    #endregion
    
    #region UNITY_STORE_SETUP
    public void StartIntitializePurchaser() {
        // Skipped while a controller exists, so repeated calls do not initialize the store again.
        if (m_StoreController == null) { 
            InitializePurchasing(); 
        }
    }

    public void BuyProduct(ShopProductNames productName, UnityEngine.Events.UnityAction<PurchaseStatus, 
                            string, ShopElement> OnCompleteMethod) {                
        Debug.Log(productName);
        CompleteMethod = OnCompleteMethod; 
        Debug.Log((int)productName);
        // The first element with the given name is bought; if none matches, no purchase starts and
        // the callback is not called.
        for (int i = 0; i < shopElements.Length; i++) {
            if (shopElements[i].productName == productName) {
                BuyProductID(shopElements[i].storeID);
                break;
            }
        }
    }
    
    void InitializePurchasing() {
        if (IsInitialized()) { 
            return; 
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        for (int i = 0; i < shopElements.Length; i++) {
            // An entry with either override registers both store-specific ids under its storeID;
            // otherwise storeID is used on every store.
            if(shopElements[i].overrideGooglePlay != string.Empty || shopElements[i].overrideIOS != string.Empty) {
                builder.AddProduct(shopElements[i].storeID, shopElements[i].productType, new IDs {
                    {shopElements[i].overrideIOS, AppleAppStore.Name},
                    {shopElements[i].overrideGooglePlay, GooglePlay.Name}
                });
            } else {
                builder.AddProduct(shopElements[i].storeID, shopElements[i].productType);
            }
        }

        // Initialization is asynchronous, and its result arrives later through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// index is compared with each entry's order, the numeric value of its product name, not with
    /// its position in the array; -1 means no match, and price stays 0 until the store reports it.
    /// </summary>
    public int GetItemPrice(int index) {
        for (int i = 0; i < shopElements.Length; i++) {
            if (shopElements[i].order == index) {
                return shopElements[i].price;
            }
        }
        return -1;
    }

    public string GetItemPriceString(int index) {
        for (int i = 0; i < shopElements.Length; i++) {
            if (shopElements[i].order == index) {
                return shopElements[i].priceString;
            }
        }
        return "-";
    }

    /// <summary>
    /// value is formatted with group separators for the current culture, so 30000 shows as 30,000
    /// under English; the string getters return "-" when no order matches.
    /// </summary>
    public string GetItemValue(int index) {
        for (int i = 0; i < shopElements.Length; i++) {
            if (shopElements[i].order == index) {
                return shopElements[i].value.ToString("N0");
            }
        }
        return "-";
    }

    public string GetISOCurrencyCode(int index) {
        for (int i = 0; i < shopElements.Length; i++) {
            if (shopElements[i].order == index) {
                return shopElements[i].isoCurrencyCode;
            }
        }
        return "-";
    }

    public string GetItemName(int index) {
        for (int i = 0; i < shopElements.Length; i++) {
            if (shopElements[i].order == index) {
                return shopElements[i].productName.ToString();
            }
        }
        return "-";
    }

    public string GetItemID(int index) {
        for (int i = 0; i < shopElements.Length; i++) {
            if (shopElements[i].order == index) {
                return shopElements[i].storeID.ToString();
            }
        }
        return "-";
    }

    bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    void BuyProductID(string productId) {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // Unknown or unavailable products, and calls made before initialization, report
            // failure through the callback right away with a null element.
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                CompleteMethod(PurchaseStatus.Fail, "Not purchasing product, either is not found or is not available for purchase", null);

                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            CompleteMethod(PurchaseStatus.Fail, "Not initialized.", null);
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    #endregion
    #region PURCHASE_EVENTS
    
    /// <summary>
    /// Entries are matched by exact, case-sensitive id, and a match is logged through FbFunctions
    /// and Analytics before the callback gets the element; returning Complete tells Unity IAP the
    /// transaction is finished even when no entry matched.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("AM CUMPARAT " + args.purchasedProduct.definition.id);

        for (int i = 0; i < shopElements.Length; i++) {
            if (String.Equals(args.purchasedProduct.definition.id, shopElements[i].storeID, StringComparison.Ordinal)) {
                Singleton<GameManager>.Instance.FbFunctions.LogPurchase(shopElements[i].storeID, shopElements[i].price, shopElements[i].isoCurrencyCode);
                Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Shop:Succes");
                CompleteMethod(PurchaseStatus.Success, "Purchase Successful", shopElements[i]);
                break;
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Singleton<GameManager>.Instance.Analytics.NewDesignEvent("Shop:Failed");
        CompleteMethod(PurchaseStatus.Fail, string.Format("Product: '{0}', PurchaseFailureReason: {1}",  product.definition.storeSpecificId, failureReason), null);
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",  product.definition.storeSpecificId, failureReason));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        for (int i = 0; i < shopElements.Length; i++) {
            Product product = m_StoreController.products.WithID(shopElements[i].storeID);
            // Entries the store does not report as available keep priceString "NA" and their
            // default price and currency.
            if (product != null && product.availableToPurchase) {
                shopElements[i].priceString = product.metadata.localizedPriceString;
                // Decimal.ToInt32 drops the fraction toward zero, so a localized price of 4.99 is
                // stored as 4.
                shopElements[i].price = Decimal.ToInt32(product.metadata.localizedPrice);
                shopElements[i].isoCurrencyCode = product.metadata.isoCurrencyCode;
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void RestorePurchases() {  
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restoring runs only on iPhone and macOS players, through the Apple extension; on any
        // other platform it is only logged.
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    #endregion
}
