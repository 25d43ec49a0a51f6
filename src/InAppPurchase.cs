/*
 * Loads the product catalog from the text asset Data/InApp, registers it with Unity IAP, and
 * handles the store's asynchronous callbacks. Awake fills ProductIds from JSON, then Start calls
 * InitializePurchasing; OnInitialized later stores the controller and extension provider in static
 * fields that IsInitialized, BuyProductID and RestorePurchases check before acting.
 * ProcessPurchase and OnPurchaseFailed find the open shop by its scene object name and match the
 * product ID against fixed catalog positions 0 to 5. They then credit chips or record the
 * non-consumable, refresh the visible coin counter, release the shop's busy state and send
 * analytics events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Runtime.InteropServices;

public class InAppPurchase : MonoBehaviour, IStoreListener
{
    #region Variables

    /// <summary>
    /// Display copy of one catalog entry; ShopManager fills one per product and hands it to a
    /// StoreItem, which shows its Price and Coins strings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    public struct InAppProduct
    {
        public string ID { get; set; }
        public string Price { get; set; }
        public string Coins { get; set; }
        public string CurrencyCode { get; set; }

        public string PriceInUSD { get; set; }
    }

    /// <summary>
    /// Static so the store connection outlives scene loads and extra instances; it stays null until
    /// OnInitialized runs, which is what Start and UpdateStoreLocalizedPrice test.
    /// </summary>
    public static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// Only OnInitialized sets this to true; Awake resets it to false.
    /// </summary>
    public bool gotProductsFromStore;
    // Google Play RSA public key.
    string googleIAPKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    #endregion
    #region UnityMonoBehaviour functions
    static InAppPurchase _instance;
    /// <summary>
    /// Finds the first InAppPurchase in the loaded scenes on first use and caches it; returns null
    /// if none exists.
    /// </summary>
    public static InAppPurchase Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InAppPurchase>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Order matters. ProcessPurchase, BuyNonConsumable and StoreItem treat position 5 as the
    /// non-consumable and 0 to 4 as chip packs, while InitializePurchasing registers the last entry
    /// as non-consumable. The two agree only when the list holds exactly six entries.
    /// </summary>
    public List<InAppInfo> ProductIds;
    void AddIdentifiers()
    {
        // Resources.Load returns null when the asset is absent, so reading .text would then throw;
        // the JSON must hold an InAppInfo array, which replaces ProductIds wholesale.
        TextAsset staticDataInAPP = (TextAsset)Resources.Load("Data/InApp", typeof(TextAsset));
        string jsonfileDataInApp = staticDataInAPP.text;
        InAppPurchaseInfo iprObjInApp = JsonUtility.FromJson<InAppPurchaseInfo>(jsonfileDataInApp);
        ProductIds = iprObjInApp.InAppInfo;
        for (int i = 0; i < ProductIds.Count; i++)
        {
            InAppInfo info = ProductIds[i];
            InAppProduct product = new InAppProduct();
            product.CurrencyCode = info.currencyCode;
            product.ID = info.productID;
            product.Price = info.price;
            product.PriceInUSD = info.priceInUSD;
        }
        
    }

    /// <summary>
    /// Runs before Start, so ProductIds is already filled when InitializePurchasing reads it, and
    /// DontDestroyOnLoad keeps this object alive to receive the store callbacks across scenes.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        AddIdentifiers();
        gotProductsFromStore = false;
    }

    void Start()
    {
        // Because the controller is static, a second instance or a reloaded scene skips
        // initialization once the store has connected.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    #endregion

    #region Initialization
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var module = StandardPurchasingModule.Instance();

        var builder = ConfigurationBuilder.Instance(module);
        // Passes the Google Play public key to the Google Play store configuration before any
        // product is added.
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(googleIAPKey);
        // Every entry except the last is added as Consumable and the last as NonConsumable: with
        // six entries, indices 0 to 4 are consumable and 5 is not. An empty list makes Count - 1
        // equal -1, so the index on the next line throws.
        for (int i = 0; i < ProductIds.Count - 1; i++)
        {
            builder.AddProduct(ProductIds[i].productID, ProductType.Consumable);
        }
        builder.AddProduct(ProductIds[ProductIds.Count - 1].productID, ProductType.NonConsumable);
        // Initialization is asynchronous; the outcome arrives later in OnInitialized or
        // OnInitializeFailed, and until then BuyProductID ignores requests.
        UnityPurchasing.Initialize(this, builder);
    }

    // gets Localized price from respective store
    public void UpdateStoreLocalizedPrice()
    {
        // productdetails is only loaded when InAppPurchase.Initialize() is executed for the first time
        if (m_StoreController == null)
        {
            return;
        }
        // Overwrites each entry's price with the store's localized price string, so the shop shows
        // store-formatted prices; ShopManager calls this just before building its tiles.
        for (int i = 0; i < m_StoreController.products.all.Length; i++)
        {
            ProductIds[i].price = m_StoreController.products.WithID(ProductIds[i].productID).metadata.localizedPriceString;
        }
    }

    // Returns whether this script is already initialized
    bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    #endregion

    #region Purchase FUnctions

    /// <summary>
    /// StoreItem sends every product through here, the non-consumable included; the product type
    /// the store uses was fixed in InitializePurchasing, not by this call.
    /// </summary>
    public void BuyConsumable(string productid)
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(productid);
    }

    /// <summary>
    /// Always buys the catalog entry at position 5.
    /// </summary>
    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(ProductIds[5].productID);
    }


    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // If the store is not ready, or the ID is unknown or unavailable, nothing happens, and
            // neither ProcessPurchase nor OnPurchaseFailed runs for that request.
            Product product = m_StoreController.products.WithID(productId);
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect ProcessPurchase
            // if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
            });
        }
    }

    /// <summary>
    /// Storing both references here is what makes IsInitialized true and enables buying, restoring
    /// and price updates.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        gotProductsFromStore = true;

    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }
    // Success Purchase Callback
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Chips and the non-consumable flag are granted only while a shop panel named Shop(Clone)
        // exists; otherwise the purchase is saved and reported Complete without crediting
        // anything.
        GameObject shopPanel = GameObject.Find("Shop(Clone)");
        if (shopPanel != null)
        {
            Debug.Log("entered inside the ProcessPurchase//// and value of args.purchasedProduct.definition.id is " + args.purchasedProduct.definition.id + "    the value of ProductIds [0].productID, StringComparison.Ordinal///" + ProductIds[0].productID);
            // Set to true up front and reset to false below when the ID matches none of positions
            // 0 to 5; ShopManager.WatchVideo reads this flag.
            GameManager.instance.PurchaseSuccess = true;

            // Exact, case-sensitive ID match. If the pack's coins field is "500", int.Parse gives
            // 500 chips for UpdateChips together with the current cloud-saved total; a non-numeric
            // coins value throws a FormatException.
            if (String.Equals(args.purchasedProduct.definition.id, ProductIds[0].productID, StringComparison.Ordinal))
            {

                Globals.Instance.UpdateChips(int.Parse(ProductIds[0].coins), Google.CloudSave.Instance.Data.chips, 1f, null);
                UpdateText();
                // Analytics gets the store's decimal localized price, not the display string shown
                // on the tile.
                EventForPurchase(int.Parse(ProductIds[0].coins), ProductIds[0].productID, m_StoreController.products.WithID(ProductIds[0].productID).metadata.localizedPrice);

            }
            else if (String.Equals(args.purchasedProduct.definition.id, ProductIds[1].productID, StringComparison.Ordinal))
            {
                Globals.Instance.UpdateChips(int.Parse(ProductIds[1].coins), Google.CloudSave.Instance.Data.chips, 1f, null);
                UpdateText();
                EventForPurchase(int.Parse(ProductIds[1].coins), ProductIds[1].productID, m_StoreController.products.WithID(ProductIds[1].productID).metadata.localizedPrice);

            }
            else if (String.Equals(args.purchasedProduct.definition.id, ProductIds[2].productID, StringComparison.Ordinal))
            {

                Globals.Instance.UpdateChips(int.Parse(ProductIds[2].coins), Google.CloudSave.Instance.Data.chips, 1f, null);
                UpdateText();
                EventForPurchase(int.Parse(ProductIds[2].coins), ProductIds[2].productID, m_StoreController.products.WithID(ProductIds[2].productID).metadata.localizedPrice);

            }
            else if (String.Equals(args.purchasedProduct.definition.id, ProductIds[3].productID, StringComparison.Ordinal))
            {

                Globals.Instance.UpdateChips(int.Parse(ProductIds[3].coins), Google.CloudSave.Instance.Data.chips, 1f, null);
                UpdateText();
                EventForPurchase(int.Parse(ProductIds[3].coins), ProductIds[3].productID, m_StoreController.products.WithID(ProductIds[3].productID).metadata.localizedPrice);

            }
            else if (String.Equals(args.purchasedProduct.definition.id, ProductIds[4].productID, StringComparison.Ordinal))
            {

                Globals.Instance.UpdateChips(int.Parse(ProductIds[4].coins), Google.CloudSave.Instance.Data.chips, 1f, null);
                UpdateText();
                EventForPurchase(int.Parse(ProductIds[4].coins), ProductIds[4].productID, m_StoreController.products.WithID(ProductIds[4].productID).metadata.localizedPrice);

            }

            else if (String.Equals(args.purchasedProduct.definition.id, ProductIds[5].productID, StringComparison.Ordinal))
            {

                // Position 5 grants no chips. It records the purchase in cloud save data, which
                // StoreItem checks to block repeat buys, hides and destroys ads, and mirrors the
                // state in the PlayerPrefs key noads.
                Google.CloudSave.Instance.Data.nonConsumablePurchaseSuccess = true;
                Google.CloudSave.Instance.SaveData();
                AdsManager.Instance.HIDEAD();
                AdsManager.Instance.Destroy();
                PlayerPrefs.SetString("noads", "true");
                PlayerPrefs.Save();
                UpdateText();

                // int.Parse runs on this entry's coins field too, so it still needs a numeric
                // value.
                EventForPurchase(int.Parse(ProductIds[5].coins), ProductIds[5].productID, m_StoreController.products.WithID(ProductIds[5].productID).metadata.localizedPrice);
            }
            else
            {
                GameManager.instance.PurchaseSuccess = false;
            }
        }

        // Saves on every path, including when no shop panel was found.
        Google.CloudSave.Instance.SaveData();
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    #endregion

    #region Fail and Success Callbacks
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Clears the shop's busy flag and transaction background through CallBack(false) before
        // anything else, so the tiles become clickable again.
        GameObject shopPanel = GameObject.Find("Shop(Clone)");
        if (shopPanel != null)
        {
            shopPanel.GetComponent<ShopManager>().CallBack(false);
        }
        // The store-specific ID is compared to the catalog ID, so this message shows only when the
        // two strings are identical; the reason is matched by its enum name.
        if (product.definition.storeSpecificId == ProductIds[5].productID && failureReason.ToString() == "DuplicateTransaction")
        {
            GameManager.instance.addPopUptextPanel("You have already purchased this item.", string.Empty, false, false);
        }
        GameManager.instance.PurchaseSuccess = false;

        //Analytics
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // A missing level defaults to 1 and a missing cluster name to SATIN, the same defaults
        // ShopManager and StoreItem use.
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            dict.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            dict.Add("levelNo", 1);
        }
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            dict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        }
        else
        {
            dict.Add("clusterName", "SATIN");
        }
        dict.Add("score", Data.Instance.m_Chips);
        dict.Add("quantinty", "1");
        dict.Add("price", product.metadata.localizedPrice);
        dict.Add("package", product.metadata.localizedTitle);
        dict.Add("entry_point", GameManager.instance.PreviousActivescreen);

        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.COINPACK_CANCEL, dict);
    }

    /// <summary>
    /// Unlike the failure event, levelNo is added even when empty and clusterName is left out when
    /// missing; quantinty carries the chip count as an int.
    /// </summary>
    public void EventForPurchase(int updatecoins, string Id, decimal localisedPrice)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("levelNo", GameManager.instance.playingLevel);
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            dict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        }
        dict.Add("score", Data.Instance.m_Chips);
        dict.Add("quantinty", updatecoins);
        dict.Add("price", localisedPrice);
        dict.Add("package", Id);
        dict.Add("entry_point", GameManager.instance.PreviousActivescreen);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.GEMS_SUCCESSFUL, dict);
    }
    /// <summary>
    /// Writes the cloud-saved chip total into the first coin label it finds, checking the main
    /// board, then the map, then the puzzle view, and then clears the shop's busy state through
    /// CallBack(true).
    /// </summary>
    public void UpdateText()
    {
        Debug.Log("inside update text");
        GameObject panel = GameObject.Find("MainBoard(Clone)");
        GameObject mapPanel = GameObject.Find("Map(Clone)");
        Debug.Log("Coins After Purchase" + Google.CloudSave.Instance.Data.chips.ToString());
        if (panel != null)
        {
            panel.GetComponent<PanelManager>().CoinsText.text = Google.CloudSave.Instance.Data.chips.ToString();

        }
        else if (mapPanel != null)
        {
            mapPanel.GetComponent<PanelManager>().CoinsText.text = Google.CloudSave.Instance.Data.chips.ToString();
        }
        else if (GameManager.instance.puzzleManager != null)
        {
            GameManager.instance.puzzleManager.GetComponent<GameControll>().coinsText.text = Google.CloudSave.Instance.Data.chips.ToString();
        }
        GameObject shopPanel = GameObject.Find("Shop(Clone)");
        if (shopPanel != null)
        {
            shopPanel.GetComponent<ShopManager>().CallBack(true);
        }
    }
    #endregion
}
