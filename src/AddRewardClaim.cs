/*
 * Shows a coin reward and, on claim, plays the closing animation and effect, then runs a coroutine
 * that restores the previous screen, counts the reward into whichever coin label is present, and
 * destroys or hides the popup. InIt must run first, since it sets the amount that both the label
 * and the balance update use. Progress is saved to the cloud last.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class AddRewardClaim : MonoBehaviour {
    public TextMeshProUGUI coinsText;
    public TextMeshProUGUI score;
    public TextMeshProUGUI headingText;
    public TextMeshProUGUI lowerText;
    public GameObject rewradclaim;
    public GameObject pixeldustfx;
    /// <summary>
    /// InIt overwrites this default with totalReward.
    /// </summary>
    public int noofcoinstoreward = 5;
    public GameObject rewards;
    public GameObject claim;
    public GameObject coin;
    public GameObject lowerBar;
    public GameObject headingBar;
    /// <summary>
    /// True when the coin label came from a Map or MainBoard instance, in which case the rewards
    /// object is destroyed and not only hidden.
    /// </summary>
    private bool destroyObj;

    /// <summary>
    /// With bottomtext true, the lower bar shows the invite line with name and the heading is
    /// enlarged; otherwise the layout is left unchanged.
    /// </summary>
    public void InIt(string strDes,int totalReward,string name,bool bottomtext = false) {
        if(bottomtext == true) {
            lowerBar.SetActive(true);
            lowerText.text = "You've introduced " + name + " to the wonderful world of patching words";
            headingBar.GetComponent<RectTransform>().sizeDelta = new Vector2(1180,370);
            headingText.fontSize = 300;
        }
       
        headingText.text = strDes;
        score.text = totalReward.ToString();
        noofcoinstoreward = totalReward;
        makebuttonenable();
    }
    void makebuttonenable() {
        coinsText.text = noofcoinstoreward.ToString();
        claim.GetComponent<UnityEngine.UI.Button>().enabled = true;
        coin.SetActive(true);
    }
    public void onClaimButtonClicked() {
        AdsManager.Instance.isVideoAdClaimScreenOn = false;
        // Disabling the button first stops a second tap from starting the coroutine again and
        // granting the coins twice.
        claim.GetComponent<UnityEngine.UI.Button>().enabled = false;
        AudioManager.instance.playButtonSound("generic_button tap");
        coin.SetActive(false);
        rewradclaim.SetActive(true);
        pixeldustfx.SetActive(true);
        coinsText.text = noofcoinstoreward.ToString();
        rewards.GetComponent<Animator>().Play("RewardsEnd");
        StartCoroutine(disablerewardsclaim());
    }
    IEnumerator disablerewardsclaim() {
        // The screen is restored before the lookup, so the branch below picks the label of the
        // screen being returned to.
        GameManager.instance.CurrentActivescreen = GameManager.instance.PreviousActivescreen;
        destroyObj = false;
        TextMeshProUGUI coinText = null;
        GameObject mainboardObj = GameObject.Find("MainBoard(Clone)");
        GameObject MapObj = GameObject.Find("Map(Clone)");
        // On GamePlay or Map, a Map instance wins over the puzzle's own label; elsewhere only a
        // MainBoard supplies one, and coinText may stay null.
        if (GameManager.instance.CurrentActivescreen == GameManager.Screens.GamePlay || GameManager.instance.CurrentActivescreen == GameManager.Screens.Map) 
        {
            if (MapObj != null)
            {
                destroyObj = true;
                coinText = MapObj.GetComponent<PanelManager>().CoinsText;
            }
            else 
            {
                destroyObj = false;
                coinText = GameManager.instance.puzzleManager.GetComponent<GameControll>().coinsText;
            }
        }
        else if (mainboardObj != null)
        {
            destroyObj = true;
            coinText = mainboardObj.GetComponent<PanelManager>().CoinsText;
        }
        Globals.Instance.UpdateChips(noofcoinstoreward, Data.Instance.m_Chips, 2.0f, coinText);
        // This is shorter than the 2-second count, so the popup closes while the balance is still
        // counting.
        yield return new WaitForSeconds(1.25f);
        if (destroyObj) {
            GameObject clusterObj = GameObject.Find("ClusterComplete(Clone)");
            // The map resumes its after-cluster flow only when neither ClusterComplete nor
            // MainBoard is open.
            if (MapObj != null && clusterObj == null && mainboardObj == null) {
                GameManager.instance.islevelUp = true;
                GameManager.instance.mapObjectins.GetComponent<MapController>().CallAfterClusterNextPressed();
                GameManager.instance.mapObject.GetComponent<MapController>().EnableScrollRect();
                GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
            }
            GameObject.Destroy(rewards.gameObject);
        }
        pixeldustfx.SetActive(false);
        rewards.SetActive(false);
        rewradclaim.SetActive(false);
        AdsManager.Instance.isVideoAdClaimScreenOn = false;
        GameManager.instance.animationStarted = false;
        if (GameManager.instance.puzzleManager != null) {
            GameControll game = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            if (game != null) {
                game.touch.SetActive(false);
                game.extraWordButton.interactable = true;
                // An empty word list means the puzzle is finished.
                if (game.allWords.Count == 0) {
                    game.bToGame();
                }
            }
        }
        if(GameManager.instance.newFriendAdded) {
            // The flag is cleared even when no MainBoard exists to show the invite popup.
            GameManager.instance.newFriendAdded = false;
            if(mainboardObj != null) {
                mainboardObj.GetComponent<PanelManager>().ShowInvitePopUp();
            }
        }
        Google.CloudSave.Instance.SaveData();
    } 
}
