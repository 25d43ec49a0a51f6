/*
 * Starts a puzzle from typed letters: startTheGame stores the string on GameManager, passes it to
 * getAllCahracters, then loads the "Game" scene; the serialized fields are not read here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WordGameDict : MonoBehaviour
{
    public Text exist;
    public GameObject Button;
    public InputField text;
    public InputField noOfWords;
    public InputField atPosition;
    public InputField requiredLetter;
    public GameObject checkWords;
    public GameObject puzzlePrfab;
    public GameObject checkWordsList;
    public GameObject puzzleCom;
    public GameObject VoxcOn;
    public InputField levelBreak;
    public InputField lIncr;
    public List<GameObject> rFields = new List<GameObject>();
    public GameObject prantt;

    public void startTheGame(string aField)
    {
        GameManager.instance.inputString = aField;
        GameManager.instance.getAllCahracters(aField);
        SceneManager.LoadScene("Game");
    }
}
