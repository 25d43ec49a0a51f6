/*
 * The level-complete screen (LevelComplete(Clone)). Next builds the board of the unlocked front
 * level in place, as the level being played; the special-level button rebuilds the finished
 * board with its special letter and words; MovetoMap leaves for the map; MoveToNextCluster is the
 * cluster-complete screen's way back to the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour
{
    public Button sharebutton;
    public Button NextButton;
    public Button SpecialLevelButton;

    // A level with a special letter offers its special words, until they are being played.
    void Start()
    {
        SpecialLevelButton.gameObject.SetActive(GameManager.instance.isSpecialLevel && !GameManager.instance.isspeciallevelplaying);
    }

    public void OnNextButtonClicked()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        GameControll controller = GameManager.instance.puzzleManager.GetComponent<GameControll>();
        Destroy(gameObject);
        GameManager.instance.LevelComplete = null;
        // The next board is the front level: it is played as when started from the map, with
        // its own video-ad rewards.
        GameManager.instance.packName = GameManager.instance.playingCluster = Data.Instance.m_CurrentCluster;
        GameManager.instance.currentClusterDisplayName = Data.Instance.GetClusterNameWithClusterNumber(Data.Instance.m_CurrentCluster);
        GameManager.instance.isVideoAdRewarded = false;
        GameManager.instance.isSpecialLevel = false;
        controller.startTheGame();
    }

    public void OnSpecialLevelButtonClicked()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        GameControll controller = GameManager.instance.puzzleManager.GetComponent<GameControll>();
        Destroy(gameObject);
        GameManager.instance.LevelComplete = null;
        controller.startTheGamewhenSpecialwordsareadded();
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
