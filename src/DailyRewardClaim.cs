/*
 * Runs the daily reward calendar popup: on start it works out how many days have passed since
 * install and marks the earlier calendar cells as claimed, and a button click records the claim
 * for today's cell in the cloud save. The day index is diffr.Days - 1, the same index DayClaim
 * uses to pick today's cell, and it selects both the Panel child and the entry in the saved Days
 * list. Day 7 grants free hints and closes the popup; other days add the coins shown on the cell
 * and then play a claim animation. Every click saves the cloud data.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardClaim : MonoBehaviour
{
 
    public GameObject Panel;
    GameObject mainBoard;
    /// <summary>
    /// Time from the install date to today; set in Start and reused by the click handler and by
    /// activecheckmark.
    /// </summary>
    TimeSpan diffr;
    GameObject TodayImg;
    GameObject CheckMarkImg;
    GameObject CoinTextImg;
    public GameObject RewardClaim;
    TextMeshProUGUI cointext;
    DayInformation dayInfo;
    public GameObject coincollect;
    public TextMeshProUGUI cointextofcoincollect;
    DateTime gameStartOldDate;
    DateTime newDate;
    /// <summary>
    /// Allows one successful claim per instance; set to false after a claim.
    /// </summary>
    public bool click = true;

    void Start()
    {
        mainBoard = GameObject.Find("MainBoard(Clone)");

        //Coin Text On Panel
        if (mainBoard != null)
        {
            mainBoard.GetComponent<PanelManager>().CoinsText.text = Data.Instance.m_Chips.ToString();
        }
        cointextofcoincollect.text = Data.Instance.m_Chips.ToString();

        //Find Previous game start date
        gameStartOldDate = System.Convert.ToDateTime(Google.CloudSave.Instance.Data.gameInstalleddate);

        newDate = GameManager.instance.getTodaysDate();
        //how many days since game start and day are going to claim
        diffr = newDate.Subtract(gameStartOldDate);
        // Example: an install 3 days ago gives diffr.Days 3, so day is 2; cells 0 and 1 get check
        // marks below, and cell 2 is today.
        int day = diffr.Days-1;

        //set calender image
        Panel.GetComponent<DayClaim>().Day.GetComponent<Image>().sprite = Resources.Load("PackIcons/glow_coin", typeof(Sprite)) as Sprite;
        
        //assign calender element
        dayInfo = Panel.GetComponent<DayClaim>().Day.GetComponent<DayInformation>();
        // These fields point at today's cell, which DayClaim chose in its Awake from the same date
        // difference.
        TodayImg = dayInfo.TodayImg;
        CheckMarkImg = dayInfo.CheckMarkImg;
        CoinTextImg = dayInfo.CoinTextImg;
        cointext = dayInfo.cointext;

        //set current day calender
        TodayImg.SetActive(true);

        //reset previous claimed calender day
        for (int i = 0; i < day; i++)
        {
            Panel.transform.GetChild(i).GetComponent<DayInformation>().TodayImg.SetActive(false);
            Panel.transform.GetChild(i).GetComponent<DayInformation>().CheckMarkImg.SetActive(true);
        }
    }

    public void OnClickButton()
    {
        GameManager.instance.isClaimClicked = false;
        if (click)
        {
            if (!Google.CloudSave.Instance.Data.isFirstTimeClaimed)
                Google.CloudSave.Instance.Data.isFirstTimeClaimed = true;

            // Saved as a string one day after the current local time.
            Google.CloudSave.Instance.Data.DailyRewardsEndTime=DateTime.Now.AddDays(1).ToString();

            AudioManager.instance.playButtonSound("generic_button tap");
            Google.CloudSave.Instance.Data.isDailyRewardPopUpActive = false;
            //claim daily rewards
            bool isClaimed = bool.Parse(Google.CloudSave.Instance.Data.Days[(diffr.Days-1)]);
            // Days holds strings parsed as bool; an already claimed day skips the reward, but the
            // data is still saved below.
            if (!isClaimed)
            {
                Google.CloudSave.Instance.Data.Days[diffr.Days - 1] = "true";
                
                //check for free hints
                if (diffr.Days == 7)
                {
                    // Day 7 gives two free hints instead of coins and closes the popup after 0.7
                    // seconds.
                    Google.CloudSave.Instance.Data.freeHint = true;
                    Google.CloudSave.Instance.Data.countOfFreeHint += 2;
                    Invoke("DisableDailyReward", 0.7f);
                }
                else
                {
                    AudioManager.instance.playButtonSound("generic_button tap");
                    mainBoard.GetComponent<PanelManager>().CoinsText.text = (cointext.text + Data.Instance.m_Chips).ToString();
                    // The reward amount is the number shown in today's cell text, so that text
                    // must parse as an integer.
                    int addCoins=int.Parse(cointext.text); 
                    Globals.Instance.UpdateChips(addCoins, Data.Instance.m_Chips,1f);
                    // Rewrites the label from the chip count after UpdateChips has run.
                    mainBoard.GetComponent<PanelManager>().CoinsText.text = Data.Instance.m_Chips.ToString();
                    var eventData = new Dictionary<string, object>();
                    eventData.Add("rewardtype", "DailyRewards");
                    eventData.Add("Coins", Data.Instance.m_Chips.ToString());
                    eventData.Add("Quantity", addCoins);
                    eventData.Add("CalendarDay", diffr.Days.ToString());
                    eventData.Add("score", Data.Instance.m_Chips);
                    AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.DAILY_REWARD_CLAIM, eventData);
                }

                // The check mark swap is delayed 0.3 seconds; on day 7 it fires before the 0.7
                // second close.
                Invoke("activecheckmark", 0.3f);
                click = false;
            }
        }
        // Runs on every click, whether or not a claim was made.
        Google.CloudSave.Instance.SaveData();
    }

  

    /// <summary>
    /// Called only after a day-7 claim; shows the invite popup on the main board and removes this
    /// popup.
    /// </summary>
    void DisableDailyReward()
    {
        if (mainBoard != null)
        {
            mainBoard.GetComponent<PanelManager>().ShowInvitePopUp();
            mainBoard.GetComponent<PanelManager>().resetdate();
        }
        Destroy(gameObject);
    }


    void activecheckmark()
    {
        GameManager.instance.CurrentActivescreen = GameManager.Screens.InvitePopUp;
        CheckMarkImg.SetActive(true);
        TodayImg.SetActive(false);
    

    // Index 6 is day 7, which closes the popup instead of playing the reward animation.
    if (diffr.Days - 1 != 6)
        {
            RewardClaim.SetActive(true);
            RewardClaim.GetComponent<Animator>().Play("AddRewardClaim");
        }


    }
}
