/*
 * The contact-us form's send button, which contactManager switches on and off.
 */
using UnityEngine;

public class SendMail : MonoBehaviour
{
    public GameObject sendmailbtnobj;
}
