/*
 * One level spot on the map. Start (also called again by PanelManager after a Facebook log-in)
 * puts the avatars of the friends who are at this level under ParentOfFrnds.
 */
using UnityEngine;
using TMPro;

public class MapLevel : MonoBehaviour
{
    public string clusterName;
    public int levelNumber;
    public Transform ParentOfFrnds;
    public GameObject friendPrefab;

    public void Start()
    {
        foreach (Transform child in ParentOfFrnds)
        {
            Destroy(child.gameObject);
        }
        if (FBManager.mInstance == null || !Data.Instance.isFacebookLoggedin)
        {
            return;
        }
        foreach (PWFriends friend in FBManager.mInstance.AppFriends)
        {
            if (friend.ClusterNumber == clusterName && friend.PlayerLevel == levelNumber.ToString())
            {
                GameObject avatar = Instantiate(friendPrefab, ParentOfFrnds, false);
                avatar.name = friend.id;
                TextMeshProUGUI label = avatar.GetComponentInChildren<TextMeshProUGUI>();
                if (label != null)
                {
                    label.text = friend.name;
                }
            }
        }
    }
}
