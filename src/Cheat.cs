/*
 * Debug screen that jumps to a chosen cluster and level, optionally sets the coin count, and then
 * loads the PatchWords scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
public class Cheat : MonoBehaviour
{
    public InputField clusterno;
    public InputField levelno;
    public InputField coins;
    public void ChangePlayerPref()
    {
        // A "0" in either field skips the override, but the scene still loads; the cluster is
        // stored as "Cluster N", and the coins text must parse as an integer or int.Parse throws.
        if(clusterno.text!="0" && levelno.text!="0")
        {
            string finalcluster = "Cluster " + clusterno.text;
            Debug.Log("cluster" + finalcluster);
            Google.CloudSave.Instance.Data.currentCluster = finalcluster;
            Google.CloudSave.Instance.Data.currentLevel = levelno.text;
            PlayerPrefs.SetString("CurrentCluster", finalcluster);
            PlayerPrefs.SetString("CurrentLevel", levelno.text);
            if(coins.text != string.Empty)
            Google.CloudSave.Instance.Data.chips = int.Parse(coins.text);
        }
        SceneManager.LoadScene("PatchWords", LoadSceneMode.Single);
    }
    public void Proceed()
    {
        SceneManager.LoadScene("PatchWords", LoadSceneMode.Single);
    }
}
