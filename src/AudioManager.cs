/*
 * Plays one-shot button sounds, a looping timed-word clip and looping background music, all loaded
 * by name from Resources under AudioClips/ and cached in one shared dictionary. A single instance
 * is kept across scene loads and reached through the static instance field. The sound and music
 * switches are re-read from Data.Instance on each relevant call, so the settings stored there
 * decide what plays. Background music uses an AudioSource already on this object, while timed-word
 * sounds use timedWordaudioSource, which is added on first use if unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Singleton handle set in Awake; other scripts reach the manager through
    /// AudioManager.instance.
    /// </summary>
    public static AudioManager instance;
    public AudioSource timedWordaudioSource;
    /// <summary>
    /// Clip cache keyed by clip name; a failed load stores null, so that name plays nothing and is
    /// never loaded again.
    /// </summary>
    public Dictionary<string, AudioClip> AudioClipsList = new Dictionary<string, AudioClip>();
    public bool isSoundOn = true;
    public bool isMusicOn = true;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void playButtonSound(string clipName)
    {
        isSoundOn = Data.Instance.isSoundsOn;
        if (!isSoundOn)
            return;

        AudioClip ac = null;
        if (AudioClipsList.ContainsKey(clipName))
        {
            ac = AudioClipsList[clipName];
        }
        else
        {
            ac = Resources.Load<AudioClip>("AudioClips/" + clipName);
            AudioClipsList.Add(clipName, ac);
        }
        
        if (ac)
        {
            GameObject soundObject = new GameObject("Sound");
            AudioSource audioSource = soundObject.AddComponent<AudioSource>();
            audioSource.spatialBlend = 0;
            audioSource.clip = ac;
            audioSource.Play();
            // The lifetime is twice the clip length, so a 1.5 s clip's temporary object is removed
            // after 3 s, well after playback ends.
            Destroy(soundObject, ac.length + ac.length);
        }

    }

    public void playtimedwordsound(string clipName)
    {
        if (timedWordaudioSource == null)
        {
            timedWordaudioSource = gameObject.AddComponent<AudioSource>();
        }
        AudioClip ac = null;
        timedWordaudioSource.loop = true;
        timedWordaudioSource.spatialBlend = 0;
        timedWordaudioSource.volume = 1;

        if (AudioClipsList.ContainsKey(clipName))
        {
            ac = AudioClipsList[clipName];
        }
        else
        {
            ac = Resources.Load<AudioClip>("AudioClips/" + clipName);
            AudioClipsList.Add(clipName, ac);
        }

        if (ac)
        {
            // Returning when the same clip is already playing keeps repeated calls from restarting
            // the loop from the beginning.
            if (timedWordaudioSource.isPlaying && timedWordaudioSource.clip == ac) return;
            timedWordaudioSource.clip = ac;
            timedWordaudioSource.Play();
        }
        isMusicOn = Data.Instance.isMusicOn;
    }

    public void BGMusic(string clipName)
    {
        AudioSource BgaudioSource = gameObject.GetComponent<AudioSource>();
        isMusicOn = Data.Instance.isMusicOn;
        // With music off, the off state is written to the cloud save and any playing track is
        // stopped before returning, so no clip is loaded.
        if (!isMusicOn)
        {
            Data.Instance.isMusicOn = isMusicOn;
            Google.CloudSave.Instance.Data.IsMusicOn = Data.Instance.isMusicOn;
            if (BgaudioSource.isPlaying)
            {
                BgaudioSource.Stop();
            }
            return;
        }

        AudioClip ac = null;
        BgaudioSource.loop = true;
        BgaudioSource.spatialBlend = 0;
        BgaudioSource.volume = 0.7f;
        if (AudioClipsList.ContainsKey(clipName))
        {
            ac = AudioClipsList[clipName];
        }
        else
        {
            ac = Resources.Load<AudioClip>("AudioClips/" + clipName);
            AudioClipsList.Add(clipName, ac);
        }
        if (ac)
        {
            if (BgaudioSource.isPlaying && BgaudioSource.clip == ac) return;
            BgaudioSource.clip = ac;
            BgaudioSource.Play();
        }
    }

    public void PauseMusic()
    {
        AudioSource BgaudioSource = gameObject.GetComponent<AudioSource>();
        if (BgaudioSource.isPlaying)
        {
            BgaudioSource.Pause();
        }
    }

    public void ResumeMusic()
    {
        AudioSource BgaudioSource = gameObject.GetComponent<AudioSource>();
        isMusicOn = Data.Instance.isMusicOn;
        
        if (isMusicOn)
        {
            BgaudioSource.Play();
        }
    }
}
