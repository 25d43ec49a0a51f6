/*
 * Drives the cluster-complete popup: it shows the finished pack's icon and name, blocks map
 * touches, and handles the Next and Share buttons. Each button press first plays an Animator
 * state, while NextBtnAction and ShareBtnAction do the actual work. isSavingScreenShot and the
 * buttons' interactable flags keep a running share from overlapping another share or a Next press.
 * Sharing captures the screen as PNG after the frame ends and passes it to FBManager, which is
 * also handed DisbaleMe as a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Security.AccessControl;
using UnityEngine.Networking;

public class ClusterComplete : MonoBehaviour
{
    public Image clusterImage;
    public TextMeshProUGUI clusterName;
    public GameObject loadingBG;
    /// <summary>
    /// True from a Share press until the share finishes or fails; while it is set, Next presses are
    /// ignored.
    /// </summary>
    bool isSavingScreenShot = false;
    public Button NextButton,ShareButton;
    /// <summary>
    /// Zero-based pack index parsed in SetClusterImage and used to pick the follow-up prompt.
    /// </summary>
    int clusterno;
    string filename="clustercomplete";
    Sprite c;
    void Start()
    {
        GameManager.instance.touchesBg.SetActive(true);
        SetClusterImage();
        clusterName.text= " ' "+ GameManager.instance.currentClusterDisplayName +" ' ";
        loadingBG.SetActive(false);
        StartCoroutine(DisableTouches());
    }

    /// <summary>
    /// The 0.02 s wait means the map's scroll rect is disabled just after the popup starts.
    /// </summary>
    IEnumerator DisableTouches()
    {
        yield return new WaitForSeconds(0.02f);
        GameManager.instance.mapObject.GetComponent<MapController>().DisableScorlleRect();
        GameManager.instance.disableTouchesMap = true;
    }

    public void SetClusterImage()
    {
        string packname = GameManager.instance.packName;
        int Indx = packname.IndexOf(" ");
        // Takes everything after the first space: packName "Cluster 5" gives "5", then 4 after the
        // decrement, which loads PackIcons/icon_4; the text must be an integer or int.Parse
        // throws.
        string ClusterNo = packname.Substring(Indx + 1, (packname.Length - (Indx + 1)));
        clusterno = int.Parse(ClusterNo);
        clusterno--;

        Sprite clusterIcon = (Sprite)Resources.Load("PackIcons/"+ "icon_" + clusterno.ToString(), typeof(Sprite));
        clusterImage.sprite = clusterIcon;
        clusterImage.SetNativeSize();        
    }
    
    public void OnNextBtnPressed()
    {
        if (!isSavingScreenShot)
        {
            GameManager.instance.controlBackTouch = true;
            gameObject.GetComponent<Animator>().Play("ClusterNext");
            AudioManager.instance.playButtonSound("generic_button tap");
        }
    }
    void NextBtnAction()
    {
        GameManager.instance.LevelComplete.GetComponent<LevelComplete>().MoveToNextCluster();
       
        gameObject.GetComponent<Animator>().Play("ClusterBack");

        string isRated = PlayerPrefs.GetString("rated");
        bool isLoggedIn = Google.CloudSave.Instance.Data.isFacebookLoggedIn;
        // Even zero-based values above 1 offer a rating unless "rated" is "true", so "Cluster 5"
        // gives 4 and shows Rate Us; odd values above 1, such as 3 from "Cluster 4", offer
        // Facebook login when the player is not logged in, and every other case returns to the
        // map.
        if (clusterno > 1 && clusterno % 2 == 0 && isRated != "true" && PlayerPrefs.GetString("rated") != "true")
        {
            GameManager.instance.disableTouchesMap = true;
            GameManager.instance.mapObject.GetComponent<MapController>().DisableScorlleRect();
            GameManager.instance.launchedRateUSFromSettings = false;
            GameManager.instance.ShowRateUs();
            if (GameManager.instance.onShareButtonClicked)
            {
                GameManager.instance.onShareButtonClicked = false;

            }
        }       
        else if(!isLoggedIn && clusterno > 1 && clusterno % 2 != 0 && !FBManager.mInstance.LoginCheck())
        {
            GameManager.instance.disableTouchesMap = true;
            GameManager.instance.mapObject.GetComponent<MapController>().DisableScorlleRect();
            ShowFbPopUp();
        }
        else
        {
            GameManager.instance.islevelUp = true;
            GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
            if (GameManager.instance.onShareButtonClicked)
            {
                GameManager.instance.onShareButtonClicked = false;
               
            }
            GameManager.instance.mapObjectins.GetComponent<MapController>().CallAfterClusterNextPressed();
        }
        // The scroll rect is re-enabled and the popup destroyed on every branch.
        GameManager.instance.mapObject.GetComponent<MapController>().EnableScrollRect();
        Destroy(GameManager.instance.object_clusterComplete);
    }

    void ShowFbPopUp()
    {
        GameObject fbLoginPopUp = Instantiate(ResourceDatabase.Instance().GetPrefab("FbLoginClusComplete"));
        GameManager.instance.PreviousActivescreen = GameManager.instance.CurrentActivescreen;
        // Parented with worldPositionStays false so the popup keeps its prefab layout inside
        // MainPanel.
        fbLoginPopUp.transform.SetParent(GameManager.instance.MainPanel.transform, false);
    }
    public void OnShareButtonPressed()
    {
        // Both buttons are disabled up front; if a share is already running they are restored and
        // the press is ignored.
        ShareButton.interactable = false;
        NextButton.interactable = false;
        if (isSavingScreenShot)
        {
            ShareButton.interactable = true;
            NextButton.interactable = true;
            return;
        }
        isSavingScreenShot = true;
        AudioManager.instance.playButtonSound("generic_button tap");
        gameObject.GetComponent<Animator>().Play("FShareBtn");
    }

    public void ShareBtnAction()
    {
        if (GameManager.instance.isinternetAvailable)
        {

            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                isSavingScreenShot = false;
                loadingBG.SetActive(false);
                ShareButton.interactable = false;
                NextButton.interactable = false;
                GameManager.instance.onShareButtonClicked = true;
                GameManager.instance.addPopUptextPanel("Please Login to FB",string.Empty, true, false);
            }
            // The path is built from persistentDataPath and a fixed name, so each share writes to
            // the same file.
            string path = Application.persistentDataPath + filename + ".png";

            StartCoroutine(SaveScreenShot(path));
            FBManager.mInstance.GetClustCompleteShare(DisbaleMe);
        }
        else
        {
            GameManager.instance.addPopUptextPanel("Please Check Your Internet Connection",string.Empty, false, false);
            isSavingScreenShot = false;
            ShareButton.interactable = true;
            NextButton.interactable = true;

        }
    }

    /// <summary>
    /// Restores the buttons and clears the share flag only once FBManager reports isImageShareDone,
    /// then resets that flag for the next share.
    /// </summary>
    void DisbaleMe()
    {
        if (FBManager.mInstance.isImageShareDone)
        {
            ShareButton.interactable = true;
            NextButton.interactable = true;
            loadingBG.SetActive(false);
            FBManager.mInstance.isImageShareDone = false;
            isSavingScreenShot = false;
            
        }
    }
    IEnumerator SaveScreenShot(string name)
    {
        // Waiting for the end of the frame lets rendering finish, so ReadPixels copies the fully
        // drawn screen.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG(); ;
        // Only the PNG bytes are needed afterwards, so the texture is destroyed at once.
        Destroy(tex);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, name);

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            ShareButton.interactable = false;
            NextButton.interactable = false;
            FBManager.mInstance.ShareClusterComplete(name, wwwForm);
        }
        // The buttons come back after 0.2 s whether or not an upload was started.
        Invoke("EnableButtons", 0.2f);

    }
    void EnableButtons()
    {
        ShareButton.interactable = true;
        NextButton.interactable = true;
    }
}
