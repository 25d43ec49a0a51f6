/*
 * Loads the PatchWords scene, replacing the current one, when LaunchScene runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroAnimation : MonoBehaviour {
    
    private void LaunchScene()
    {
        SceneManager.LoadScene("PatchWords");
    }
}
