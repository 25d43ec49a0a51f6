/*
 * The map of clusters (Map(Clone), beside its PanelManager). It freezes and frees the map's
 * scrolling while popups are over it, resumes the map when the popups that follow a finished
 * cluster close, and bounces the icon of the cluster the player is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    public GameObject ShareButton;
    public ScrollRect scrollRect;
    public Animator[] clusterIcons;

    public void EnableScrollRect()
    {
        scrollRect.enabled = true;
    }

    public void DisableScorlleRect()
    {
        scrollRect.enabled = false;
    }

    /// <summary>
    /// Back to the map after the cluster-complete popups: the touch blocker goes, touches and
    /// scrolling come back and the coins shown are brought up to date.
    /// </summary>
    public void CallAfterClusterNextPressed()
    {
        GameManager.instance.islevelUp = false;
        GameManager.instance.disableTouchesMap = false;
        GameManager.instance.touchesBg.SetActive(false);
        GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
        EnableScrollRect();
        GetComponent<PanelManager>().CoinsText.text = Data.Instance.m_Chips.ToString();
        AnimatingMapIconBounce();
    }

    public void AnimatingMapIconBounce()
    {
        int cluster = GameManager.instance.getCurrentUnlockedPack();
        if (cluster >= 1 && cluster <= clusterIcons.Length)
        {
            clusterIcons[cluster - 1].enabled = true;
            clusterIcons[cluster - 1].Play("MapIconBounce");
        }
    }
}
