/*
 * The contact-us form: the player's e-mail and message fields and the send button, which
 * contactManager switches on and off. A missing or malformed e-mail puts up the WrongEmail alert,
 * which contactManager closes; a good one hands the message to the device's mail program, to the
 * game's contact address set in the prefab.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class SendMail : MonoBehaviour
{
    public GameObject sendmailbtnobj;
    public InputField emailField;
    public InputField messageField;
    public GameObject wrongEmailPrefab;
    public string contactAddress;

    public void OnSendMailClicked()
    {
        AudioManager.instance.playButtonSound("generic_button tap");
        if (!IsValidEmail(emailField.text))
        {
            Instantiate(wrongEmailPrefab, GameManager.instance.MainPanel.transform, false);
            return;
        }
        Application.OpenURL("mailto:" + contactAddress + "?subject=" + Uri.EscapeDataString("Message from " + emailField.text)
            + "&body=" + Uri.EscapeDataString(messageField.text));
    }

    /// <summary>
    /// One "@" with a name before it and a dotted domain after it, and no spaces.
    /// </summary>
    public static bool IsValidEmail(string email)
    {
        return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
    }
}
