/*
 * Runs the screen that pays coins for the silkworms collected in a level. Start shows the
 * collected count. The claim button disables itself and bounces, and other methods toggle the
 * touch object and swap the icon for the reward claim object. addlevelcompletescreen is reached
 * from rewardclaimScript.MoveToNextStage. It converts the count to coins, reports analytics,
 * resets the count in the puzzle, Data and cloud save, then plays LevelBack 1.
 * showlevelcompleteafterrewardclaiming destroys the screen and shows the level completion.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SilkwormRewardClaiming : MonoBehaviour
{
    public TextMeshProUGUI ScoreTextZ;
    public GameObject icon;
    public GameObject rewardclaimObj;
    public UnityEngine.UI.Button Claimbutton;

    void Start()
    {
        ScoreTextZ.text = GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount.ToString();
    }

    private void Update()
    {
        GameObject levelCompleteWithSilkworms = GameObject.Find("LevelCompletewithsilkworms(Clone)");
        if (levelCompleteWithSilkworms != null && Input.GetKey(KeyCode.Escape))
        {
            return;
        }
    }

    public void OnButtonTap()
    {
        this.gameObject.GetComponent<Animator>().Play("NextButtonBounce");
        // Disabling the button blocks repeat taps while the bounce plays.
        Claimbutton.interactable = false;
        AudioManager.instance.playButtonSound("generic_button tap");
    }

    /// <summary>
    /// Despite the names, BGtouchesdisable activates the puzzle's touch object and BGtouchesenable
    /// deactivates it.
    /// </summary>
    public void BGtouchesdisable()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(true);
    }
    public void BGtouchesenable()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(false);
    }


    public void EnableRewardClaiming()
    {
        icon.SetActive(false);
        rewardclaimObj.SetActive(true);
    }


    public void addlevelcompletescreen()
    {
        // Each collected silkworm is worth 7 coins, so 3 collected gives 21.
        int coins = GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount * 7;

        Globals.Instance.UpdateChips(coins, Data.Instance.m_Chips, 2f,GameManager.instance.puzzleManager.GetComponent<GameControll>().coinsText);
        var dict = new Dictionary<string, object>();
        // The level reported is one less than playingLevel, which must parse as an integer;
        // playingLevel 12 is recorded as 11.
        dict.Add("levelNo", (int.Parse(GameManager.instance.playingLevel) - 1).ToString());
        dict.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        dict.Add("score", Data.Instance.m_Chips);
        dict.Add("reward", GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount*7);
        dict.Add("silkworms_count", GameManager.instance.silkwormwords);
        dict.Add("collected_silkworms_count", GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount);
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.SILKWORM_COLLECTED, dict);
        // The payout and analytics above use the count read before this reset. Data, the cloud
        // save and the label then all get 0.
        GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount = 0;
        Data.Instance.m_collectedsilkwormwordcount = GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount;
        Google.CloudSave.Instance.Data.collectedSilkwormWordCount = Data.Instance.m_collectedsilkwormwordcount;
        GameManager.instance.puzzleManager.GetComponent<GameControll>().playBounceAnimationAfterCoinsCollection();
        GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormtext.text = GameManager.instance.puzzleManager.GetComponent<GameControll>().collectedsilkwormcount.ToString();
        this.gameObject.GetComponent<Animator>().Play("LevelBack 1");

    }

    public void showlevelcompleteafterrewardclaiming()
    {
        showlevelcomplete();
    }

    /// <summary>
    /// Destroy takes effect at frame end, so showLevelComplete still runs after removeMap.
    /// </summary>
    private void showlevelcomplete()
    {
        removeMap();
        GameManager.instance.showLevelComplete();
    }

    public void removeMap()
    {
        Destroy(this.gameObject);
    }

}
