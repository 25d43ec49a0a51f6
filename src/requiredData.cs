/*
 * Holds Inspector references to a label, input field and play button.
 */
using UnityEngine;
using UnityEngine.UI;

public class requiredData : MonoBehaviour
{
    public Text atText;
    public InputField cText;
    public Button playButton;
}
