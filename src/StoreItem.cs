/*
 * Drives one product tile in the shop. Start shows the price and coin strings from the
 * InAppProduct that ShopManager assigned. A click checks internet access and the shared
 * GameManager.isPurchasingInShop flag before asking InAppPurchase to buy. While a purchase is
 * pending, that flag blocks clicks on every tile until ShopManager.CallBack clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StoreItem : MonoBehaviour
{
    public InAppPurchase.InAppProduct storeItemInfo;
    public Text PriceValueText;
    public GameObject btn;
    public Image coinsImage;
    public TMPro.TextMeshProUGUI coins;
    public ShopManager shopObj;

    /// <summary>
    /// Set on any click made while online, even one then blocked by a pending purchase;
    /// ShopManager.WatchVideo scans this flag.
    /// </summary>
    public bool onPurchaseBtnPressed;

    void Start()
    {
        onPurchaseBtnPressed = false;
        PriceValueText.text = storeItemInfo.Price;
        coins.text = storeItemInfo.Coins;
        coinsImage.SetNativeSize();
        // The animator stays off until a purchase click turns it on for the bounce; disableAnim
        // turns it off again and restores the button's unit scale.
        GetComponent<Animator>().enabled = false;
    }

    public void OnStoreItemClicked()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        if (!GameManager.instance.isinternetAvailable)
        {
            GameManager.instance.addPopUptextPanel("Please Check Your Internet Connection", "internet", false, false);
        }
        else
        {
            onPurchaseBtnPressed = true;

            if (GameManager.isPurchasingInShop)
                return;
            // Once cloud save records the non-consumable at catalog position 5, clicking it only
            // shows a popup and starts no purchase.
            if (storeItemInfo.ID == InAppPurchase.Instance.ProductIds[5].productID && Google.CloudSave.Instance.Data.nonConsumablePurchaseSuccess == true)
            {
                GameManager.instance.addPopUptextPanel("You have already purchased this item.", string.Empty, false, false);
            }
            else
            {
                // The busy flag and transaction background are set before the buy request, so a
                // second click returns early until InAppPurchase clears them.
                GetComponent<Animator>().enabled = true;
                shopObj.EnableTransactionBG();
                shopObj.purchasingItem = this.gameObject;
                GameManager.isPurchasingInShop = true;
                InAppPurchase.Instance.BuyConsumable(storeItemInfo.ID);
                GetComponent<Animator>().Play("btnbounce");
                // The click event logs the display price string, while the success event in
                // InAppPurchase logs the store's decimal price.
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
                dict.Add("quantinty", storeItemInfo.Coins);
                dict.Add("price", storeItemInfo.Price);
                dict.Add("package", storeItemInfo.ID);
                dict.Add("entry_point", GameManager.instance.PreviousActivescreen);
                AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.COINPACK_CLICK, dict);
            }

        }
    }
    public void disableAnim()
    {

        GetComponent<Animator>().enabled = false;
        btn.transform.localScale = new Vector3(1, 1, 1);

    }
}
