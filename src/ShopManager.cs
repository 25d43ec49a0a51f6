/*
 * Runs the in-game shop panel. On Start it builds one StoreItem tile per InAppPurchase catalog
 * entry, finds the coin label of the open main board or map panel, and sends a shop-open analytics
 * event. A tile click switches on the transaction background and the static
 * GameManager.isPurchasingInShop flag, and InAppPurchase later calls CallBack to switch both off.
 * Closing plays the exit animation, restores the underlying panel and logs a close event;
 * destroyShopWithDelay then removes the panel, may offer a rewarded video, and sets GameManager's
 * current screen from the panels still present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Filled by GenerateProductItems in catalog order, so index i matches ProductIds[i];
    /// WatchVideo reads it.
    /// </summary>
    public List<Transform> InAppItems = new List<Transform>();

    public Button CloseButton;
    public TextMeshProUGUI CoinsText;
    public PanelManager panelmanagerInstance;
    public GameObject ContactUSPanel;
    public GameObject RestoreBtn;
    public GameObject shopItemsParent;
    public GameObject transactionBg;
    public GameObject purchasingItem;
    /// <summary>
    /// Set by OnCloseButtonClicked; WatchVideo acts only while it is true and then clears it, so
    /// the video offer fires once per close.
    /// </summary>
    bool closeButtonPressed = false;



    private void Start()
    {
        // Tiles are built before the coin label lookup; each StoreItem fills in its price and coin
        // text in its own Start.
        RestoreBtn.SetActive(false);
        GenerateProductItems();
        DisableTransactionBG();
        // Prefers the main board's PanelManager and falls back to the map panel; if neither is
        // found, panelmanagerInstance keeps whatever it already held.
        GameObject panel = GameObject.Find("MainBoard(Clone)");
        if (panel != null)
        {
            panelmanagerInstance = panel.GetComponent<PanelManager>();
            CoinsText = panelmanagerInstance.CoinsText;
        }
        else
        {
            GameObject mappanel = GameObject.Find("Map(Clone)");
            if (mappanel != null)
            {
                panelmanagerInstance = mappanel.GetComponent<PanelManager>();
                CoinsText = panelmanagerInstance.CoinsText;

            }
        }
        // Missing level and cluster values fall back to 1 and SATIN before the SHOP_TAP event is
        // sent.
        Dictionary<string, object> dict = new Dictionary<string, object>();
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
        dict.Add("entry_point", GameManager.instance.PreviousActivescreen);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SHOP_TAP, dict);
    }

    public void EnableTransactionBG()
    {
        transactionBg.SetActive(true);
    }

    public void DisableTransactionBG()
    {
        transactionBg.SetActive(false);
    }

    public void OnClickRestore()
    {
        // Only Apple players perform a restore; elsewhere InAppPurchase returns without doing
        // anything.
        InAppPurchase.Instance.RestorePurchases();
        AudioManager.instance.playButtonSound("generic_button tap");
        RestoreBtn.GetComponent<Animator>().SetTrigger("RestoreBtnTrigger");
    }

    public void AnimationStarted()
    {
        GameManager.instance.animationStarted = true;
    }

    /// <summary>
    /// Re-finds MainBoard(Clone) every frame, so the label follows a main board that appears after
    /// the shop opened; the map panel is not rechecked here.
    /// </summary>
    void Update()
    {
        GameObject panel = GameObject.Find("MainBoard(Clone)");
        if (panel != null)
        {
            panelmanagerInstance = panel.GetComponent<PanelManager>();
            CoinsText = panelmanagerInstance.CoinsText;
        }

    }
    void GenerateProductItems()
    {
        // Prices are refreshed from the store first so each tile gets the localized string. Coin
        // sprites load by 1-based index: item 0 uses Sprites/1 and item 5 uses Sprites/6.
        Transform item = ResourceDatabase.Instance().GetPrefab("InappPanel").transform;
        InAppPurchase.Instance.UpdateStoreLocalizedPrice();
        for (int i = 0; i < InAppPurchase.Instance.ProductIds.Count; i++)
        {
            InAppPurchase.InAppProduct product = new InAppPurchase.InAppProduct();
            product.ID = InAppPurchase.Instance.ProductIds[i].productID;
            product.Price = InAppPurchase.Instance.ProductIds[i].price;
            product.Coins = InAppPurchase.Instance.ProductIds[i].coins;
            product.PriceInUSD = InAppPurchase.Instance.ProductIds[i].priceInUSD;

            Transform itemTransform = Instantiate(item, shopItemsParent.transform, false);
            // Resets scale after parenting, so the tile is not left with a non-unit scale from
            // instantiation under the parent.
            itemTransform.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
            itemTransform.GetComponent<StoreItem>().storeItemInfo = product;
            itemTransform.GetComponent<StoreItem>().shopObj = this;
            itemTransform.GetComponent<StoreItem>().coinsImage.sprite = Resources.Load<Sprite>("Sprites/" + (i + 1));
            InAppItems.Add(itemTransform);
        }
    }

    /// <summary>
    /// A map panel only gets its share button re-enabled; any other panel replays the shop popup's
    /// back and loop animations and re-enables its buttons.
    /// </summary>
    public void OnCloseButtonClicked()
    {
        closeButtonPressed = true;
        GetComponent<Animator>().Play("ShopBack");
        AudioManager.instance.playButtonSound("generic_button tap");
        if (panelmanagerInstance != null)
        {
            if (panelmanagerInstance.gameObject.name == "Map(Clone)")
            {
                panelmanagerInstance.gameObject.GetComponent<MapController>().ShareButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                panelmanagerInstance.shoppanel.GetComponent<Animator>().enabled = true;
                panelmanagerInstance.shoppanel.GetComponent<Animator>().Play("LevelPanelPopUpBack");
                panelmanagerInstance.setButtonsInteractable();
                panelmanagerInstance.shoppanel.GetComponent<Animator>().Play("MainBoardLoop2");
            }

        }


        Dictionary<string, object> dict = new Dictionary<string, object>();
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

        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SHOP_CLOSE, dict);

    }
    public void WatchVideo()
    {
        // Runs only after a close. The rewarded-video popup appears when the last purchase did not
        // succeed (PurchaseSuccess false).
        if (closeButtonPressed)
        {
            List<StoreItem> items = new List<StoreItem>();
            for (int i = 0; i < InAppItems.Count; i++)
            {
                items.Add(InAppItems[i].GetComponent<StoreItem>());
            }

            int count = 0;
            for (count = 0; count <= items.Count; count++)
            {
                if (count < items.Count && items[count].onPurchaseBtnPressed == true)
                {
                    break;
                }
            }
            Debug.Log("purchase sucess set to ====== and count==========" + GameManager.instance.PurchaseSuccess + count);
            if (GameManager.instance.PurchaseSuccess == false)
            {
                Debug.Log("purchase sucess set to ======" + GameManager.instance.PurchaseSuccess);
                GameManager.instance.addPopUptextPanel("Get rewards for watching a video", string.Empty, false, true);
            }
            closeButtonPressed = false;
        }
    }
    /// <summary>
    /// Closes the contact-us popup with the same animations as OnEmailAlertButtonClicked; only this
    /// handler also re-enables the panel's buttons.
    /// </summary>
    public void OnContatUSCloseButtonClicked()
    {
        GetComponent<Animator>().Play("ShopBack");
        AudioManager.instance.playButtonSound("generic_button tap");
        if (panelmanagerInstance != null)
        {
            panelmanagerInstance.Contactuspanel.GetComponent<Animator>().enabled = true;
            panelmanagerInstance.Contactuspanel.GetComponent<Animator>().Play("LevelPanelPopUpBack");
            panelmanagerInstance.setButtonsInteractable();
            panelmanagerInstance.shoppanel.GetComponent<Animator>().Play("MainBoardLoop2");
        }
    }

    public void OnEmailAlertButtonClicked()
    {

        GetComponent<Animator>().Play("ShopBack");
        AudioManager.instance.playButtonSound("generic_button tap");

        if (panelmanagerInstance != null)
        {
            panelmanagerInstance.Contactuspanel.GetComponent<Animator>().enabled = true;
            panelmanagerInstance.Contactuspanel.GetComponent<Animator>().Play("LevelPanelPopUpBack");
            panelmanagerInstance.shoppanel.GetComponent<Animator>().Play("MainBoardLoop2");
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the Find calls below still see the scene as
    /// it is. The current screen changes only when no popup or watch-video panel is open: a main
    /// board gives MainMenu, else a game board gives GamePlay, else Map.
    /// </summary>
    public void destroyShopWithDelay()
    {
        WatchVideo();
        Destroy(gameObject);
        GameObject gameboard = GameObject.Find("GameBoard(Clone)");


        GameObject mainmenu = GameObject.Find("MainBoard(Clone)");

        GameObject Popup = GameObject.Find("PopupPanel(Clone)");

        GameObject WatchVideoPanel = GameObject.Find("WatchVideoPopUpPanel(Clone)");


        GameManager.instance.animationStarted = false;
        if (Popup == null && WatchVideoPanel == null)
        {
            if (mainmenu != null)
            {


                GameManager.instance.CurrentActivescreen = GameManager.Screens.MainMenu;

            }
            else
            {
                if (gameboard != null)
                {

                    GameManager.instance.animationStarted = false;
                    GameManager.instance.CurrentActivescreen = GameManager.Screens.GamePlay;
                }
                else
                {

                    GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
                }
            }
        }

    }
    /// <summary>
    /// Success and failure take the same path: both clear the shared purchasing flag and hide the
    /// transaction background.
    /// </summary>
    public void CallBack(bool status)
    {

        GameManager.isPurchasingInShop = false;
        DisableTransactionBG();
    }

}
