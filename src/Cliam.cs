/*
 * Runs the bonus-word reward panel. It sizes a progress bar from found extra words against the
 * claim target and switches the claim button on or off. On a claim it plays animations, saves the
 * new claim count, pays coins after a delay and hides the panel. Shared state lives on the
 * GameControll component of GameManager.instance.puzzleManager, which each method looks up again.
 * A claim starts two coroutines together, so the coins are paid at 3.9 seconds, before the panel
 * is hidden at 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using TMPro;

public class Cliam : MonoBehaviour
{
    public TextMeshProUGUI claimCoinsText;
    public Image progressBar;
    public GameObject Rewardsclaim;
    public GameObject pixelDustEffect;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// The cast makes the fill a float ratio: 3 found of 6 gives 0.5, where integer division would
    /// give 0. At or above the target the claim button and tap hint turn on and their Animators are
    /// made to play; below it they turn off.
    /// </summary>
    public void CLaimPanelActions()
    {


        GameControll GC = GameManager.instance.puzzleManager.GetComponent<GameControll>();


        // OnClaimClick calls this before it increments cliamCount, so this check sees the count
        // from before the claim.
        if(GC.cliamCount == 2)
        {
            progressBar.rectTransform.localScale = new Vector3(1, 1, 1);

        }
        float fillValue = (float)GC.extrawordCount / GC.TotalClaim;
        progressBar.fillAmount = fillValue;

        if (GC.extrawordCount >= GC.TotalClaim)
        {
            GC.tapImg.SetActive(true);
            GC.claimGreenOn.SetActive(true);

            
                GC.claimGreenOn.GetComponent<Animator>().enabled = true;

            GC.claimGreenOn.GetComponent<Animator>().Play("ClaimButtonOn");
            GC.ClaimBt.enabled = true;
        
            GC.tapImg.GetComponent<Animator>().Play("TapLoop");

        }
        else if (GC.extrawordCount < GC.TotalClaim)
        {
            GC.tapImg.SetActive(false);
            GC.ClaimBt.enabled = false;

        }
  
      
    }
    /// <summary>
    /// This only turns the claim visuals off, never on, so it can be called at any time to clear a
    /// claimable state.
    /// </summary>
    public void ExtrawordCountChecking()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(false);
        GameControll GC = GameManager.instance.puzzleManager.GetComponent<GameControll>();
        if (GC.extrawordCount < GC.TotalClaim)
        {
            GC.tapImg.SetActive(false);
            GC.claimGreenOn.SetActive(false);
            GC.ClaimBt.enabled = false;

        }

    }
    public void enablerewardClaim()
    {
        Rewardsclaim.SetActive(true);
        pixelDustEffect.SetActive(true);

        // With no internet, the touch object is deactivated one second after the reward shows.
        if(GameManager.instance.isinternetAvailable==false)
        {
            GameManager.instance.GetDelayed(1, delegate
            {
                TouchesEnable();
            });
        }
      
    }
    public void TouchesEnable()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(false);
    }
    public void TouchesDisable()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive(true);
    }
	/// <summary>
	/// The panel is hidden 0.2 seconds after the sound and CancelBounce start. The screen and claim
	/// flags are reset before then.
	/// </summary>
	public void OnCloseClick()
	{
		AudioManager.instance.playButtonSound ("generic_button tap");
		GetComponent<Animator>().Play("CancelBounce");
		GameManager.instance.animationStarted = false;
		GameManager.instance.CurrentActivescreen=GameManager.Screens.GamePlay;
		GameManager.instance.puzzleManager.GetComponent<GameControll>().isClaimOn = false;
		GameManager.instance.puzzleManager.GetComponent<GameControll>().touch.SetActive (false);
		StartCoroutine ("BtoGB");
	}
	public void OnClaimClick()
	{

		// Making the button non-interactable first stops a second tap from starting another claim
		// while the delayed payout is still pending.
		GameManager.instance.puzzleManager.GetComponent<GameControll>().ClaimBt.GetComponent<Button>().interactable = false;
        GameManager.instance.puzzleManager.GetComponent<GameControll>().isExtrawordsClaiming = true;
        CLaimPanelActions();
        GameManager.instance.puzzleManager.GetComponent<GameControll>().OnButtonClick ();
		AudioManager.instance.playButtonSound ("generic_button tap");
		GetComponent<Animator>().Play("Claim2");
		// The count is copied to Data and to cloud save so the reward tier carries over between
		// sessions.
		GameManager.instance.puzzleManager.GetComponent<GameControll>().cliamCount++;
		Data.Instance.m_claimount= GameManager.instance.puzzleManager.GetComponent<GameControll>().cliamCount;
		Google.CloudSave.Instance.Data.claimClount= Data.Instance.m_claimount;
        // Claims one and two show 50 coins, and later claims show 100. For example, a count going
        // from 2 to 3 shows 100.
        if (GameManager.instance.puzzleManager.GetComponent<GameControll>().cliamCount <= 2)
        {
            claimCoinsText.text = 50.ToString();
        }
        if (GameManager.instance.puzzleManager.GetComponent<GameControll>().cliamCount > 2)
        {
            claimCoinsText.text = 100.ToString();
        }


        
        StartCoroutine ("AddScorToTopPanel");
		StartCoroutine ("BtoGameBoard");
	}
	/// <summary>
	/// After 3.9 seconds this reads the count again to choose 50 or 100, then animates the coin
	/// text over 2 seconds from the Data chip total.
	/// </summary>
	IEnumerator AddScorToTopPanel()
	{
		yield return new WaitForSeconds (3.9f);
        if (GameManager.instance.puzzleManager.GetComponent<GameControll>().cliamCount <= 2)
        {
            claimCoinsText.text = 50.ToString();

            Globals.Instance.UpdateChips(50, Data.Instance.m_Chips, 2f, GameManager.instance.puzzleManager.GetComponent<GameControll>().coinsText);
		}
		if (GameManager.instance.puzzleManager.GetComponent<GameControll>().cliamCount >2)
		{
			claimCoinsText.text = 100.ToString();

            Globals.Instance.UpdateChips(100, Data.Instance.m_Chips, 2f, GameManager.instance.puzzleManager.GetComponent<GameControll>().coinsText);


        }
        GameManager.instance.puzzleManager.GetComponent<GameControll>().playBounceAnimationAfterCoinsCollection();
    }
	public void btoGameinClaim()
	{
		GameManager.instance.puzzleManager.GetComponent<GameControll>().isClaimOn = false;
		Invoke ("btogameinclaim",0.3f);
	}
	/// <summary>
	/// Runs 0.3 seconds after btoGameinClaim and leaves the board only when allWords is empty.
	/// </summary>
	public void btogameinclaim()
	{
		if (GameManager.instance.puzzleManager.GetComponent<GameControll> ().allWords.Count == 0) {
			GameManager.instance.puzzleManager.GetComponent<GameControll> ().bToGame ();

		}
	}
	IEnumerator BtoGameBoard()
	{
		yield return new WaitForSeconds (5f);
		GameManager.instance.puzzleManager.GetComponent<GameControll>().isClaimOn = false;
        GameManager.instance.puzzleManager.GetComponent<GameControll>().isExtrawordsClaiming = false;
        GameManager.instance.CurrentActivescreen=GameManager.Screens.GamePlay;
		this.gameObject.SetActive (false);
	}
	IEnumerator BtoGB()
	{
		yield return new WaitForSeconds (0.2f);
		this.gameObject.SetActive (false);
	}
}
