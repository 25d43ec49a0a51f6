/*
 * The level-select panel of one cluster (GameManager.packName). Start lays out one Level button
 * per puzzle row: finished levels show Completed, the front level shows "You are here", later
 * levels are locked; a finished level with a special letter is offered again as "Special Level".
 * The cross button closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelsManager : MonoBehaviour
{
    public Button crossbutton;
    public bool crossButtonPressed;
    public bool islevelbuttonpressed;
    public ScrollRect levelsScrollRect;
    public Transform levelsParent;
    public Level levelButtonPrefab;

    void Start()
    {
        List<Dictionary<string, object>> levels = GameManager.instance.GamePuzzles[GameManager.instance.packName];
        int cluster = int.Parse(GameManager.instance.packName.Split(' ')[1]);
        int frontCluster = GameManager.instance.getCurrentUnlockedPack();
        int frontLevel = int.Parse(Data.Instance.m_CurrentLevel);
        for (int i = 0; i < levels.Count; i++)
        {
            Level button = Instantiate(levelButtonPrefab, levelsParent, false);
            button.levelNo = i;
            button.name = "Level " + (i + 1);
            bool done = cluster < frontCluster || (cluster == frontCluster && i + 1 < frontLevel);
            bool front = cluster == frontCluster && i + 1 == frontLevel;
            bool special = done && Convert.ToString(levels[i]["Special Letter"]).Length > 0;
            button.levelTextC.text = special ? "Special Level" : "Level " + (i + 1);
            button.levelTextTC.text = (i + 1).ToString();
            button.Completed.SetActive(done);
            button.YrHere.SetActive(front);
            button.Taptoplay.SetActive(front);
            button.ToCompleted.SetActive(!done && !front);
            button.playButton.interactable = done || front;
        }
        crossbutton.onClick.AddListener(OnCrossButtonClicked);
        GameManager.instance.CurrentActivescreen = GameManager.Screens.Map;
    }

    public void OnCrossButtonClicked()
    {
        if (islevelbuttonpressed)
        {
            return;
        }
        crossButtonPressed = true;
        AudioManager.instance.playButtonSound("generic_button tap");
        Destroy(gameObject);
    }
}
