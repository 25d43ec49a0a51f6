/*
 * Plays the assigned video on wake and loads the PatchWords scene once playback reaches its end
 * point.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;


public class VideoPlay : MonoBehaviour
{
    public VideoPlayer vp;

    private void Awake()
    {
        // Registered before Play so the end-of-clip callback cannot be missed.
        vp.loopPointReached += EndReached;
        vp.Play();
    }

    private void EndReached(VideoPlayer vp)
    {
        vp.playbackSpeed = vp.playbackSpeed / 10.0F;
        SceneManager.LoadScene("PatchWords");
    }

}
