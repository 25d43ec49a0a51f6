/*
 * Fills the heads-up display once at start with the coin count and a completed-over-total level
 * figure. The figure comes from walking GameManager's puzzle clusters in key order and summing
 * their level counts up to the saved current cluster and level; with no saved cluster, every
 * cluster is summed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MainBoardHudManager : MonoBehaviour
{
    public TextMeshProUGUI coinsText;
    public TextMeshProUGUI levelstext;
    public Button addButton;
    // Start is called before the first frame update
    private int completedLevels;
    void Start()
    {

        coinsText.text = Data.Instance.m_Chips.ToString();


        foreach (string clusterKey in GameManager.instance.GamePuzzles.Keys.ToArray())
        {
            List<Dictionary<string, object>> levels = GameManager.instance.GamePuzzles[clusterKey];
            // The second space-separated token of the key is parsed as the cluster number, so a
            // key without a numeric second token throws.
            string clusterNumber = clusterKey.Split(' ')[1];
            int clsNo = int.Parse(clusterNumber);
            string currentCluster = Data.Instance.m_CurrentCluster;
            if (currentCluster != string.Empty)
            {
                string currentclsNo= currentCluster.Split(' ')[1];
                int clstrno= int.Parse(currentclsNo);
                if (clsNo == 52 && int.Parse(Data.Instance.m_CurrentLevel) == 1)
                {
                    
                    completedLevels += levels.Count + 1;
                    break;
                }
                if (clstrno == clsNo)
                {
                    completedLevels += int.Parse(Data.Instance.m_CurrentLevel);
                    break;
                }
            }
            completedLevels += levels.Count;
            
        }
        // Example: clusters of 10 and 12 levels with the player on level 4 of the second give 10 +
        // 4 = 14, shown as 13 over the total.
        levelstext.text = (completedLevels-1).ToString()+"/"+ GameManager.instance.totalLvels;
        
        

    }

   
}
