/*
 * Runs the invite pop-up. Closing it or sharing fires an analytics event with the level, cluster
 * name and chip score, using level 1 and SATIN when those are unset. The isInviteFrndsBtnPressed
 * flag blocks repeated taps until sharing finishes. When a LevelComplete pop-up is open, its
 * buttons are re-enabled after a three-second delay, and that step also clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InvitePopUp : MonoBehaviour
{
	/// <summary>
	/// Stops InviteButtonAction from running again while it is in progress; it is cleared on each
	/// exit path, or by MakeInteractable once the delay ends.
	/// </summary>
	private bool isInviteFrndsBtnPressed;
	public void CloseButtonAction()
	{
		GameManager.instance.CurrentActivescreen = GameManager.Screens.MainMenu;
		// This runs after the assignment above, so both screens end up as MainMenu.
		GameManager.instance.PreviousActivescreen = GameManager.instance.CurrentActivescreen;
		Dictionary<string, object> props = new Dictionary<string, object>();
		if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
			props.Add("levelNo", GameManager.instance.playingLevel);
		else
			props.Add("levelNo", 1);

		if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
			props.Add("clusterName", GameManager.instance.currentClusterDisplayName);
		else
			props.Add("clusterName", "SATIN");
		props.Add("score", Data.Instance.m_Chips);
		AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.INVITE_CLOSE, props);
		// Destroys the whole pop-up object, so this component no longer exists after closing.
		Destroy(gameObject);
	}

	public void InviteButtonAction(bool isFirstLaunch = false)
	{
		if (!isInviteFrndsBtnPressed)
		{
			isInviteFrndsBtnPressed = true;
			if (!GameManager.instance.isinternetAvailable)
			{
				GameManager.instance.ispopupOn = true;
				GameManager.instance.addPopUptextPanel("Please check your internet connection.", string.Empty, false, false);
				GameManager.instance.PreviousActivescreen = GameManager.instance.CurrentActivescreen;
				if (isFirstLaunch)
				{
					CloseButtonAction();
				}
				// Cleared before returning so the player can try again once a connection is back.
				isInviteFrndsBtnPressed = false;
				return;
			}
			GameManager.instance.NativeShareAction(false);

			Dictionary<string, object> props = new Dictionary<string, object>();
			if (!string.IsNullOrEmpty(GameManager.instance.playingLevel))
				props.Add("levelNo", GameManager.instance.playingLevel);
			else
				props.Add("levelNo", 1);

			if (!string.IsNullOrEmpty(GameManager.instance.currentClusterDisplayName))
				props.Add("clusterName", GameManager.instance.currentClusterDisplayName);
			else
				props.Add("clusterName", "SATIN");
			props.Add("score", Data.Instance.m_Chips);
			AnalyticsManager.FireAnalyticsEvent(AnalyticsEventType.INVITE_TAP, props);
			GameObject levelCompletePopUP = GameObject.Find("LevelComplete(Clone)");
			if (levelCompletePopUP != null)
			{
				// The flag stays set for these three seconds, so taps during that time are
				// ignored.
				GameManager.instance.GetDelayed(3f, () =>
				{
					MakeInteractable();
					Debug.Log("Made buttons interactable");
				});
			}
			else
			{
				isInviteFrndsBtnPressed = false;
			}

			if (isFirstLaunch)
			{
				CloseButtonAction();
			}


		}
	}

	public void MakeInteractable()
	{
		// The flag is cleared only if the LevelComplete pop-up still exists when the delay fires.
		GameObject levelCompletePopUP = GameObject.Find("LevelComplete(Clone)");
		if (levelCompletePopUP != null)
		{
			levelCompletePopUP.GetComponent<LevelComplete>().sharebutton.interactable = true;
			levelCompletePopUP.GetComponent<LevelComplete>().NextButton.interactable = true;
			isInviteFrndsBtnPressed = false;
		}
	}
}
