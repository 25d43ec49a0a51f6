/*
 * Fills one friend entry with a name, an optional cluster and level, and a profile picture. The
 * picture is cached as a PNG named by the friend's id under the persistent data path: the first
 * time it is downloaded and saved, and later it is loaded from that file. After either load,
 * successful or not, an optional callback set through SetImages is invoked once and then cleared.
 */
using System.Collections;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FacebookProfileItem : MonoBehaviour
{
    private PWFriends fbFriendInfo;
    public Image profilePic;
    public TextMeshProUGUI profileName;
    public TextMeshProUGUI SerialNumber;
    public TextMeshProUGUI ClusterName;
    public TextMeshProUGUI LevelNumber;
    public delegate void FacebookImagesDelegate();
    public FacebookImagesDelegate FacebookImagesCallBack;
    public void InIt(PWFriends info)
    {
        fbFriendInfo = info;
        Initalize();
    }

    private void Initalize()
    {
        if (profileName != null)
            profileName.text = fbFriendInfo.name;
        // The flag is cleared here, so only the first item initialized after it is set shows
        // cluster and level.
        if (GameManager.instance.FrndsListOnMap)
        {
            GameManager.instance.FrndsListOnMap = false;
            ClusterName.text = fbFriendInfo.ClusterName;
            LevelNumber.text = fbFriendInfo.PlayerLevel;
        }


        StartCoroutine("FriendPic");
    }

    public void SetImages(FacebookImagesDelegate _callBack)
    {
        FacebookImagesCallBack = null;
        Initalize();
        // Assigned after Initalize because the coroutine checks the callback only after its first
        // yield, so this callback is the one it invokes.
        FacebookImagesCallBack = _callBack;
    }

    private IEnumerator FriendPic()
    {
        string path = Application.persistentDataPath + "/" + fbFriendInfo.id + ".png";
        if (!File.Exists(path))
        {
            WWW www = new WWW(fbFriendInfo.profilePictureURL);
            
            yield return www;
            // On a download error the picture is left unchanged and nothing is written to disk.
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                profilePic.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                byte[] bytes = texture.EncodeToPNG();
                File.WriteAllBytes(Application.persistentDataPath + "/" + fbFriendInfo.id + ".png", bytes);
            }
            www.Dispose();
            www = null;
        }
        else
        {
            WWW www = new WWW("file://" + path);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                profilePic.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
               
            }
            www.Dispose();
            www = null; 
        }
        // Runs whether or not the picture loaded.
        if (FacebookImagesCallBack != null)
        {
            FacebookImagesCallBack();
            FacebookImagesCallBack = null;
        }
    }

    /// <summary>
    /// Invokes and clears a pending callback the same way FriendPic does, without loading a
    /// picture.
    /// </summary>
    private void SetInactive()
    {
        if (FacebookImagesCallBack != null)
        {
            FacebookImagesCallBack();
            FacebookImagesCallBack = null;
        }
    }
}
