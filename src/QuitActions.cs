/*
 * Mirrors the saved music and sound preferences onto on/off labels, AudioManager flags and two
 * Animator-driven switches, and inverts them when the player taps the toggle buttons. Start reads
 * Data.Instance once to set the initial state. Each click handler first inverts the Data.Instance
 * flag and copies it into the cloud-save data, then applies the matching label, flag, track and
 * animation steps. The background track depends on whether an object named "GameBoard(Clone)"
 * exists: the gameplay loop if it does, the menu loop otherwise. The class also holds small UI
 * hooks for pausing and hiding the touch panel.
 */
using TMPro;
using UnityEngine;

public class QuitActions : MonoBehaviour
{
    public GameObject quitbutton;
    public GameObject touchPanel;
    public GameObject soundAnim, musicAnim;
    public TextMeshProUGUI musicOn, musicOff;
    public TextMeshProUGUI soundsOn, soundsOff;

    /// <summary>
    /// Start only turns on the label that matches each saved flag; the opposite label keeps
    /// whatever enabled state the scene gave it.
    /// </summary>
    void Start()
    {
        if (Data.Instance.isMusicOn)
        {
            musicOn.enabled = true;
            AudioManager.instance.isMusicOn = true;
            // GameObject.Find looks up the instantiated board by its clone name, and a non-null
            // result selects the gameplay loop.
            GameObject gameBoard = GameObject.Find("GameBoard(Clone)");
            if (gameBoard != null)
              {
                AudioManager.instance.BGMusic("music_gameplay loop-01");
              }
              else
              {
                 AudioManager.instance.BGMusic("music_menu loop");
              }
            // The Animator is enabled before Play, and its speed is set to 1, so the switch
            // animation runs at normal rate whatever state the component was left in.
            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().Play("MusicOn");
            musicAnim.GetComponent<Animator>().speed = 1f;
        }
        else
        {
            musicOff.enabled = true;
            AudioManager.instance.isMusicOn = false;
            // The menu track is requested even in the off branch; isMusicOn is already false by
            // the time BGMusic runs.
            AudioManager.instance.BGMusic("music_menu loop");
            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().Play("MusicOff");
            musicAnim.GetComponent<Animator>().speed = 1f;
        }

        if (Data.Instance.isSoundsOn)
        {
            soundsOn.enabled = true;
            AudioManager.instance.isSoundOn = true;
            // The sound branches request background music with the same board check, so the track
            // choice is the same as in the music branches.
            GameObject gameBoard = GameObject.Find("GameBoard(Clone)");
            if (gameBoard != null)
              {
                AudioManager.instance.BGMusic("music_gameplay loop-01");
              }
              else
              {
                 AudioManager.instance.BGMusic("music_menu loop");
              }
            
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().Play("SoundOn");
            soundAnim.GetComponent<Animator>().speed = 1f;
        }
        else
        {
            soundsOff.enabled = true;
            AudioManager.instance.isSoundOn = false;
            GameObject gameBoard = GameObject.Find("GameBoard(Clone)");
            if (gameBoard != null)
              {
                AudioManager.instance.BGMusic("music_gameplay loop-01");
              }
              else
              {
                 AudioManager.instance.BGMusic("music_menu loop");
              }
            
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().Play("SoundOff");
            soundAnim.GetComponent<Animator>().speed = 1f;
        }

        // The touch panel is hidden once both switches are set up.
        touchPanel.SetActive(false);
    }

    /// <summary>
    /// Only sets GameManager.instance.animationStarted; because it is public and takes no
    /// arguments, it can be bound to a button or an animation event in the editor.
    /// </summary>
    public void AnimationStart()
    {
            GameManager.instance.animationStarted = true;
    }

    /// <summary>
    /// The GameControll component on the puzzle manager is paused first, and only then is Pause
    /// recorded as the active screen.
    /// </summary>
    public void onGamePause()
    {
        GameManager.instance.puzzleManager.GetComponent<GameControll>().OnGamePause();
        GameManager.instance.CurrentActivescreen = GameManager.Screens.Pause;
    }

    public void backToMapInBtwLevel()
    {
    }

    public void disabletouchpanel()
    {
        touchPanel.SetActive(false);
    }

    /// <summary>
    /// Order matters: click sound, invert Data.Instance.isMusicOn, copy the new value to the
    /// cloud-save data, then update the UI and audio. For example, if music was on, the flag
    /// becomes false and is saved as false, musicOn is hidden, musicOff is shown, and "MusicOff"
    /// plays. Unlike Start, this sets both labels explicitly.
    /// </summary>
    public void OnMusicButtonClicked()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        Data.Instance.isMusicOn = !Data.Instance.isMusicOn;
        // The value is copied after the toggle, so the cloud-save field matches Data.Instance
        // after every click.
        Google.CloudSave.Instance.Data.IsMusicOn = Data.Instance.isMusicOn;

        if (Data.Instance.isMusicOn)
        {
            musicOn.enabled = true;
            musicOff.enabled = false;
            AudioManager.instance.isMusicOn = true;
                        GameObject gameBoard = GameObject.Find("GameBoard(Clone)");
            if (gameBoard != null)
              {
                AudioManager.instance.BGMusic("music_gameplay loop-01");
              }
              else
              {
                 AudioManager.instance.BGMusic("music_menu loop");
              }
            
            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().Play("MusicOn");
            musicAnim.GetComponent<Animator>().speed = 1f;
        }
        else
        {
            musicOn.enabled = false;
            musicOff.enabled = true;
            AudioManager.instance.isMusicOn = false;
                        GameObject gameBoard = GameObject.Find("GameBoard(Clone)");
            if (gameBoard != null)
              {
                AudioManager.instance.BGMusic("music_gameplay loop-01");
              }
              else
              {
                 AudioManager.instance.BGMusic("music_menu loop");
              }
            musicAnim.GetComponent<Animator>().enabled = true;
            musicAnim.GetComponent<Animator>().Play("MusicOff");
            musicAnim.GetComponent<Animator>().speed = 1f;
        }
    }

    /// <summary>
    /// Follows the same toggle, save, then apply sequence as the music handler, but uses the sound
    /// flag, the sound labels and the SoundOn/SoundOff animations.
    /// </summary>
    public void OnSoundsButtonClicked()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        Data.Instance.isSoundsOn = !Data.Instance.isSoundsOn;
        Google.CloudSave.Instance.Data.IsSoundOn = Data.Instance.isSoundsOn;

        if (Data.Instance.isSoundsOn)
        {
            soundsOn.enabled = true;
            soundsOff.enabled = false;
            AudioManager.instance.isSoundOn = true;
            GameObject gameBoard = GameObject.Find("GameBoard(Clone)");
            if (gameBoard != null)
              {
                AudioManager.instance.BGMusic("music_gameplay loop-01");
              }
              else
              {
                 AudioManager.instance.BGMusic("music_menu loop");
              }
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().Play("SoundOn");
            soundAnim.GetComponent<Animator>().speed = 1f;
        }
        else
        {
            soundsOn.enabled = false;
            soundsOff.enabled = true;
            AudioManager.instance.isSoundOn = false;
            GameObject gameBoard = GameObject.Find("GameBoard(Clone)");
            if (gameBoard != null)
              {
                AudioManager.instance.BGMusic("music_gameplay loop-01");
              }
              else
              {
                 AudioManager.instance.BGMusic("music_menu loop");
              }
            
            soundAnim.GetComponent<Animator>().enabled = true;
            soundAnim.GetComponent<Animator>().Play("SoundOff");
            soundAnim.GetComponent<Animator>().speed = 1f;
        }
    }
}
