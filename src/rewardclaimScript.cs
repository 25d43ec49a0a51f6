/*
 * Handles steps of the coin reward screens: showing the dust effect, bouncing the HUD after coins
 * land, then advancing according to the parent components it finds. checkFreeHint refreshes the
 * shown coin total for a daily reward and, after a short delay, replaces the daily reward screen
 * with the invite popup.
 */
using System;
using UnityEngine;
using TMPro;

public class rewardclaimScript : MonoBehaviour
{
    public GameObject DustEffect;
    public TextMeshProUGUI cointextofcoincollect;

    public DailyRewardClaim dailyRewardClaimScript;

    public void PlayDustEffect()
    {
        DustEffect.SetActive(true);
    }

   public void rewardclaimdisable()
    {
        DustEffect.SetActive(false);
        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Bounces the HUD only when a puzzle is loaded, then always advances through MoveToNextStage.
    /// </summary>
    public void PlayHudBounceEffectAfterCoinCollected()
    {
        if (GameManager.instance.puzzleManager != null)
        {
            GameManager.instance.puzzleManager.GetComponent<GameControll>().playBounceAnimationAfterCoinsCollection();
        }
        AudioManager.instance.playButtonSound("exclamation popup");
        MoveToNextStage();
    }

    /// <summary>
    /// Both parent checks run independently. A LevelComplete parent plays LevelBackUp or LevelBack
    /// for an old level, or moves to the map for a new one. A SilkwormRewardClaiming grandparent
    /// then pays out the silkworm reward.
    /// </summary>
    public void MoveToNextStage()
    {
        LevelComplete level = this.transform.parent.GetComponent<LevelComplete>();
        if (level != null)
        {
            if (GameManager.instance.oldLevel)
            {
                
                if (!GameManager.instance.showLevelPanelUp)
                {
                    this.transform.parent.GetComponent<LevelComplete>().gameObject.GetComponent<Animator>().Play("LevelBack");
                }
                else
                {
                    this.transform.parent.GetComponent<LevelComplete>().gameObject.GetComponent<Animator>().Play("LevelBackUp");
                }
                // Reset after use, so showLevelPanelUp affects only one return.
                GameManager.instance.showLevelPanelUp = false;
            }

            else
            {
                this.transform.parent.GetComponent<LevelComplete>().MovetoMap();
            }
        }

        SilkwormRewardClaiming silkwormRewardclaim = this.transform.parent.transform.parent.GetComponent<SilkwormRewardClaiming>();
        if (silkwormRewardclaim != null)
        {
            this.transform.parent.transform.parent.GetComponent<SilkwormRewardClaiming>().addlevelcompletescreen();
        }


    }


    /// <summary>
    /// Days is indexed by whole days since install minus one, so on day 3 it reads entry 2. The
    /// label and the cloud save chips update only when that entry parses as true and the day count
    /// is not 7.
    /// </summary>
    public void checkFreeHint()
    {
        DateTime gameinstalleddate = Convert.ToDateTime(Google.CloudSave.Instance.Data.gameInstalleddate);
        DateTime currentdate = GameManager.instance.getTodaysDate();
        TimeSpan difference = currentdate.Subtract(gameinstalleddate);
        string val = Google.CloudSave.Instance.Data.Days[difference.Days-1];
        if (difference.Days != 7 && bool.Parse(val))
        {

            cointextofcoincollect.text = Data.Instance.m_Chips.ToString();
            // inactive runs 0.3 seconds later, after the new total is on screen.
            Invoke("inactive", .3f);
            Google.CloudSave.Instance.Data.chips= Data.Instance.m_Chips;
        }
    }

    /// <summary>
    /// Destroys the linked daily reward screen, shows the invite popup through the main board when
    /// present, and marks InvitePopUp as the active screen either way.
    /// </summary>
    public void inactive()
    {
        if (dailyRewardClaimScript != null)
        {
            Destroy(dailyRewardClaimScript.gameObject);
        }
        GameObject go = GameObject.Find("MainBoard(Clone)");
        if (go != null)
        {
            go.GetComponent<PanelManager>().ShowInvitePopUp();
        }
        GameManager.instance.CurrentActivescreen = GameManager.Screens.InvitePopUp;
    }

}
