/*
 * Drives the Facebook login prompt shown after a cluster completes, with a Login button and a
 * Later button. Each button sets LoginBtnClicked, pulses its scale up and back with iTween, and
 * runs its action 0.4 seconds later, so repeat taps during the animation are ignored. Login needs
 * an internet connection and starts the Facebook login with DestroyThisObj as its callback, then
 * re-enables taps after 0.5 seconds. Later and DisableFbPanel both return to the map and destroy
 * the prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FacebookLogin_ClusterComplete : MonoBehaviour
{
  
    /// <summary>
    /// One tap guard shared by both buttons; while true, further clicks are ignored until it is
    /// reset.
    /// </summary>
    private bool LoginBtnClicked;
    public GameObject LoginBtn;
    public GameObject LaterBtn;
    public void OnLoginClick()
    {
        if (!LoginBtnClicked)
        {
            LoginBtnClicked = true;
            // onComplete calls ScaleDownLoginBtn on this object once the 0.05 second scale-up
            // ends.
            iTween.ScaleTo(LoginBtn, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.05f, "easeType", iTween.EaseType.easeOutSine, "onCompleteTarget", gameObject, "onComplete", "ScaleDownLoginBtn"));
        }
    }

    public void ScaleDownLoginBtn()
    {
        iTween.ScaleTo(LoginBtn, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.05f, "easeType", iTween.EaseType.easeInSine));
        Invoke("OnLoginBtnAction", 0.4f);
    }

    public void OnLoginBtnAction()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        if (GameManager.instance.isinternetAvailable)
        {
            AudioManager.instance.PauseMusic();
            // Login starts only when the player is not already logged in; otherwise nothing
            // happens beyond the music pause.
            if (!FBManager.mInstance.LoginCheck())
            {
                FBManager.mInstance.FbLoginInClusterComplete(DestroyThisObj);
            }
        }
        else
        {
            GameManager.instance.addPopUptextPanel("Please check your internet connection and try again", string.Empty, false, false);
        }
        // The reset is scheduled on every path, so the Login button becomes usable again after
        // half a second.
        GameManager.instance.GetDelayed(0.5f, () => { ButtonToucheEnable(); });
    }

    public void ButtonToucheEnable()
    {
        LoginBtnClicked = false;
    }

    public void DisableFbPanel()
    {
        StartCoroutine("EnableAnimation");
        // Keeps both buttons blocked while the panel waits to close.
        LoginBtnClicked = true;
        GameManager.instance.islevelUp = true;
    }

    public IEnumerator EnableAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        // Unity destroys the object at the end of the frame, so the map calls below still run.
        Destroy(this.gameObject);
        GameManager.instance.mapObjectins.GetComponent<MapController>().CallAfterClusterNextPressed();
        GameManager.instance.mapObject.GetComponent<MapController>().EnableScrollRect();
        GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;

    }

    private void DestroyThisObj()
    {
        LoginBtnClicked = false;
        Destroy(this.gameObject);
    }

    public void OnLaterClick()
    {
        if (!LoginBtnClicked)
        {
            LoginBtnClicked = true;
            // Later uses a 0.1 second pulse, twice as long as the Login button's.
            iTween.ScaleTo(LaterBtn, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "easeType", iTween.EaseType.easeOutSine, "onCompleteTarget", gameObject, "onComplete", "ScaleDownLaterBtn"));
        }
    }

    public void ScaleDownLaterBtn()
    {
        iTween.ScaleTo(LaterBtn, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.1f, "easeType", iTween.EaseType.easeInSine));
        Invoke("OnLaterBtnAction", 0.4f);
    }

    public void OnLaterBtnAction()
    {
        // Restores the map state the same way EnableAnimation does, and also records the main menu
        // as the previous screen.
        GameManager.instance.islevelUp = true;
        GameManager.instance.mapObjectins.GetComponent<MapController>().CallAfterClusterNextPressed();        
        GameManager.instance.mapObject.GetComponent<MapController>().EnableScrollRect();
        GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
        GameManager.instance.PreviousActivescreen = GameManager.Screens.MainMenu;
        LoginBtnClicked = false;
        Destroy(this.gameObject);
    }
}
