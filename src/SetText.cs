/*
 * Sets a TextMeshPro label's text through SetAlert.
 */
using UnityEngine;
using TMPro;

public class SetText : MonoBehaviour
{
    string Fieldvalue;
    public TMP_Text text;
    public void SetAlert(string str)
    {
        text.text = str;
    }
}
