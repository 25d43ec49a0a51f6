/*
 * Rating popup in which tapping a star lights that many stars and reveals the Submit and Cancel
 * buttons. The Submit and Later taps only play a click and a button animation, while
 * OnSubmitAction and OnLaterAction do the actual work. Submitting counts the lit stars, sends an
 * analytics event, stores a "rated" flag in PlayerPrefs and opens the store page on a five-star
 * rating. Unless the popup was opened from settings, both actions resume the map flow before
 * GameManager hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class RateUs : MonoBehaviour
{
    public List<GameObject> stars;

    private int givenRating;

    public GameObject Submit;
    public GameObject Cancel;

    /// <summary>
    /// The buttons stay hidden until a star is chosen.
    /// </summary>
    void Awake()
    {
        DisableBtns();
    }

    public void OnSubmitClick()
    {
		AudioManager.instance.playButtonSound("generic_button tap");
		GetComponent<Animator>().Play("ratebtn");
    }

    public void OnSubmitAction()
    {
        givenRating = 0;
        for (int i = 0; i < stars.Count; i++)
        {
            // Child 1 of each star is its lit image, and the rating is the number of active ones;
            // for example, three lit children give a rating of 3.
            if (stars[i].GetComponent<Transform>().GetChild(1).gameObject.activeInHierarchy == true)
            { givenRating++; }
        }
        FireEvent();
        PlayerPrefs.SetString("rated", "true");
        string url;
        if (givenRating == 5)//Rating 5 i.e. 5 stars will redirect to the app's page on playstore
        {
            url = "http://play.google.com/store/apps/details?id=com.fenrerio.patchwords";
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }
        // When the popup was not opened from settings, a level-up is flagged, the map advances,
        // and its scroll rect is re-enabled.
        if (!GameManager.instance.launchedRateUSFromSettings)
        {
            GameManager.instance.islevelUp = true;
            GameManager.instance.mapObjectins.GetComponent<MapController>().CallAfterClusterNextPressed();
            GameManager.instance.mapObject.GetComponent<MapController>().EnableScrollRect(); //Added for enable scrollrect
        }
        GameManager.instance.DisableRateUs();
    }

    private void EnableBtns()
    {
        Submit.SetActive(true);
        Cancel.SetActive(true);
    }

    private void DisableBtns()
    {
        Submit.SetActive(false);
        Cancel.SetActive(false);
    }

    public void OnStarClick(int id)
    {

        // The loop is fixed at 5, so stars needs at least five entries. For id 3, indexes 0–2 are
        // lit and indexes 3 and 4 are dimmed; id 0 dims every star.
        for (int i = 0; i < 5; i++)
            if (i < id)
            { stars[i].GetComponent<Transform>().GetChild(1).gameObject.SetActive(true); }
            else
            { stars[i].GetComponent<Transform>().GetChild(1).gameObject.SetActive(false); }
        EnableBtns();
    }

    public void OnStarOnClick(int id)
    {
        OnStarClick(id);
    }

    public void FireEvent()
    {
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        // Fallbacks keep every key present: levelNo becomes the int 1 and clusterName a default
        // name when the GameManager strings are null or empty.
        if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
            eventParams.Add("levelNo", GameManager.instance.playingLevel);
        else
            eventParams.Add("levelNo", 1);
        if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
            eventParams.Add("clusterName", GameManager.instance.currentClusterDisplayName);
        else
            eventParams.Add("clusterName", "SATIN");
        eventParams.Add("score", Data.Instance.m_Chips);
        // The entry point comes from the current screen, with MainMenu reported as Settings and
        // any other screen as Map.
        if (GameManager.instance.CurrentActivescreen == GameManager.Screens.MainMenu)
        {
            eventParams.Add("entry_point", "Settings");
        }
        else
        {
            eventParams.Add("entry_point", "Map");
        }
        AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.RATE_US_TAP, eventParams);
    }

    public void OnLaterClick()
    {
		AudioManager.instance.playButtonSound("generic_button tap");
		GetComponent<Animator>().Play("laterbtn");
    }

    public void OnLaterAction()
    {
        if (!GameManager.instance.launchedRateUSFromSettings)
        {
            GameManager.instance.islevelUp = true;
            GameManager.instance.mapObjectins.GetComponent<MapController>().CallAfterClusterNextPressed();
            GameManager.instance.mapObject.GetComponent<MapController>().EnableScrollRect(); //Added for enable scrollrect
        }
        GameManager.instance.DisableRateUs();

    }
}
