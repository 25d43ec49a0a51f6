/*
 * Closes the contact-us panel and the invalid-email alert with one sequence. The tapped button
 * scales to 0.9 in 0.1 seconds, then to 0.8 through iTween's onComplete. About 0.2 seconds later
 * the back animation, click sound and parent-panel animations play. Start uses the main board's
 * PanelManager if it exists and the map's otherwise. Only the main board reference drives the
 * parent-panel animations. Closing the contact panel also fires a CONTACT_CLOSE analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class contactManager : MonoBehaviour
{
    public GameObject CloseButton;
    public GameObject emailCloseButtonobj;
    public TextMeshProUGUI CoinsText;
    public PanelManager panelmanagerInstance;
    public PanelManager mapPanelManager;
    public GameObject ShopPanel;
    public bool sendMailBtn;
    /// <summary>
    /// GameObject.Find needs the exact spawned names. If neither object exists, CoinsText keeps its
    /// inspector value.
    /// </summary>
    void Start()
    {
        GameObject mainObject = GameObject.Find("MainBoard(Clone)");
        if (mainObject != null)
        {
            panelmanagerInstance = mainObject.GetComponent<PanelManager>();
            CoinsText = panelmanagerInstance.CoinsText;
        }
        else
        {
            GameObject mapObject = GameObject.Find("Map(Clone)");
            if (mapObject != null)
            {
                mapPanelManager = mapObject.GetComponent<PanelManager>();
                CoinsText = mapPanelManager.CoinsText;
            }
        }
    }

        
    public void AnimationStarted()
    {
        GameManager.instance.animationStarted = true;
    }

    public void OnContatUSCloseButtonClicked()
    {
        // The send-mail button is disabled for the whole close, and destroyShopWithDelay turns it
        // back on.
        ShopPanel.GetComponent<SendMail>().sendmailbtnobj.GetComponent<Button>().interactable = false;
        // onCompleteTarget is this object, so iTween can call scaledowncontactbtn on it by name.
        iTween.ScaleTo(CloseButton, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 0.9f), "time", 0.1f, "easeType", iTween.EaseType.easeOutSine, "onCompleteTarget", gameObject, "onComplete", "scaledowncontactbtn"));
    }
    public void scaledowncontactbtn()
    {
        iTween.ScaleTo(CloseButton, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.1f, "easeType", iTween.EaseType.easeInSine));

        Invoke("closepanelaction", 0.2f);
    }
    public void closepanelaction()
    {
        GetComponent<Animator>().Play("ShopBack");
        AudioManager.instance.playButtonSound("generic_button tap");
        if(panelmanagerInstance!=null)
        {
            panelmanagerInstance.Contactuspanel.GetComponent<Animator>().enabled = true;
            panelmanagerInstance.Contactuspanel.GetComponent<Animator>().Play("LevelPanelPopUpBack");
            panelmanagerInstance.setButtonsInteractable();
            panelmanagerInstance.shoppanel.GetComponent<Animator>().Play("MainBoardLoop2");
        }

        // A missing level falls back to the integer 1 and a missing cluster to a fixed name, so
        // the event always carries levelNo, clusterName and score.
        var parms = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
        {
            parms.Add("levelNo", GameManager.instance.playingLevel);
        }
        else
        {
            parms.Add("levelNo", 1);
        }
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
        {
            parms.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        }
        else
        {
            parms.Add("clusterName", "SATIN");
        }
        parms.Add("score", Data.Instance.m_Chips);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.CONTACT_CLOSE, parms);
    }
    public void OnEmailAlertButtonClicked()
    {
        iTween.ScaleTo(emailCloseButtonobj, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 0.9f), "time", 0.1f, "easeType", iTween.EaseType.easeOutSine, "onCompleteTarget", gameObject, "onComplete", "scaledownemailalert"));
    }
    public void scaledownemailalert()
    {
        iTween.ScaleTo(emailCloseButtonobj, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.1f, "easeType", iTween.EaseType.easeInSine));
        Invoke("onemailAlert", 0.2f);
    }
    public void onemailAlert()
    {
        GameObject wrongEmailAlert = GameObject.Find("WrongEmail(Clone)");
        wrongEmailAlert.GetComponent<Animator>().Play("ShopBack");
        AudioManager.instance.playButtonSound("generic_button tap");
        if (panelmanagerInstance != null)
        {
            panelmanagerInstance.Contactuspanel.GetComponent<Animator>().enabled = true;
            panelmanagerInstance.Contactuspanel.GetComponent<Animator>().Play("LevelPanelPopUpBack");
            panelmanagerInstance.shoppanel.GetComponent<Animator>().Play("MainBoardLoop2");
        }

    }

    /// <summary>
    /// If the invalid-email alert is open, only the alert is destroyed; the contact screen stays
    /// current and animationStarted is set. Otherwise this panel is destroyed and the screen
    /// returns to the main menu.
    /// </summary>
    public void destroyShopWithDelay()
    {

        sendMailBtn = false;
        if (ShopPanel != null&&ShopPanel.GetComponent<SendMail>()!=null)
        {
            ShopPanel.GetComponent<SendMail>().sendmailbtnobj.GetComponent<Button>().interactable = true;

        }
        GameManager.instance.animationStarted = false;
        GameObject wrongEmailAlert = GameObject.Find("WrongEmail(Clone)");
        if (wrongEmailAlert != null)
        {
            GameManager.instance.animationStarted = true;
            GameManager.instance.CurrentActivescreen=GameManager.Screens.Contact;
            Destroy(wrongEmailAlert.gameObject);
        }
        else
        {
            GameManager.instance.CurrentActivescreen=GameManager.Screens.MainMenu;
            Destroy(gameObject);
        }


    }
}
