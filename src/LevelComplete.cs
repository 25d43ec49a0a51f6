/*
 * The level-complete screen (LevelComplete(Clone)). Next builds the board of the unlocked front
 * level in place; MovetoMap leaves for the map; MoveToNextCluster is the cluster-complete
 * screen's way back to the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour
{
    public Button sharebutton;
    public Button NextButton;

    public void OnNextButtonClicked()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        GameControll controller = GameManager.instance.puzzleManager.GetComponent<GameControll>();
        Destroy(gameObject);
        GameManager.instance.LevelComplete = null;
        controller.startTheGame();
    }

    public void MovetoMap()
    {
        GameManager.instance.LevelComplete = null;
        Destroy(gameObject);
        GameManager.instance.addMaptoViewFromGame();
        GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
    }

    public void MoveToNextCluster()
    {
        MovetoMap();
        GameManager.instance.packName = Data.Instance.m_CurrentCluster;
        GameManager.instance.currentClusterDisplayName = Data.Instance.GetClusterNameWithClusterNumber(Data.Instance.m_CurrentCluster);
    }
}
