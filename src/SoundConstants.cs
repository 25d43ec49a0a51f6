/*
 * Holds the clip names that are passed to AudioManager as string constants. Settings uses
 * BG_MUSIC, MENU_MUSIC and GENERIC_BUTTON_TAP.
 */
using UnityEngine;

public class SoundConstants : MonoBehaviour
{
    /// <summary>
    /// These strings are handed unchanged to AudioManager calls such as BGMusic and
    /// playButtonSound, so editing one changes which clip is requested.
    /// </summary>
    public const string BG_MUSIC = "music_gameplay loop-01";
    public const string MENU_MUSIC = "music_menu loop";
    public const string SPLASH_SCREEN = "music_splash screen";
    public const string EXCLAMATION_POPUP = "exclamation popup";

    public const string GENERIC_BUTTON_TAP = "generic_button tap";
    public const string GENERIC_BUTTON_TAP2 = "generic_button tap 2";

    public const string GENERIC_POPUP = "generic_popup";
    public const string GENERIC_POPUP2 = "generic_popup 2";

    public const string HINT = "hint";

    public const string LEVEL_COMPLETE_1 = "level complete 1";
    public const string LEVEL_COMPLETE_2 = "level complete 2";
    public const string LEVEL_UP = "level up";

    public const string WORD_FOUND_1 = "word found 1";
    public const string WORD_FOUND_2 = "word found 2";

    public const string TIMED_WORD_TIME = "timer tick_full";
}
