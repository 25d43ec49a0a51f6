/*
 * Checks for a working internet connection by fetching the start of google.com and looking for a
 * marker string, and deletes the app's persistent data folder. IsInternetAvailable relies on
 * GetHtmlFromUri, which returns an empty string on any failure.
 */
using System.IO;
using System.Net;
using UnityEngine;
using System;

public class Utility 
{
    public static bool IsInternetAvailable()
    {
        string url = "https://www.icloud.com";
        Debug.Log(url);
        string htmlText = GetHtmlFromUri("http://google.com");
        Debug.Log("HtmlText " + htmlText);

        // An empty result means the request failed, timed out or returned a non-2xx status.
        if (string.IsNullOrEmpty(htmlText))
        {
            internetConnectionAvailable = false;
            Debug.Log("CheckInternetConnectivity InternetConnectionAvialble : " + internetConnectionAvailable);
            return false;
        }

        else if (!htmlText.Contains("schema.org/WebPage"))
        {
            // A response without the marker in its first 80 characters is treated as a page other
            // than Google's, such as a redirect, and counts as offline.
            internetConnectionAvailable = false;
            Debug.Log("CheckInternetConnectivity Redirecting since the beginning of googles html contains that : " + internetConnectionAvailable);
            return false;
        }
        Debug.Log("CheckInternetConnectivity InternetConnectionAvialble : " + internetConnectionAvailable);
        internetConnectionAvailable = true;
        return true;
    }
    private static bool internetConnectionAvailable = false;

    public static string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        // The timeout is in milliseconds, so the request gives up after 3 seconds.
        req.Timeout = 3000;
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                Debug.Log("Response Code : " + resp.StatusCode);

                // Statuses 200 through 298 count as success; any other status returns the empty
                // string.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are just checking if the html response returns empty for google when not connected to internet
                        char[] cs = new char[80];
                        // A single Read of at most 80 characters. All 80 slots are appended, so a
                        // shorter read leaves trailing null characters: for example, 50 characters
                        // read gives 50 characters plus 30 nulls.
                        sr.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                        Debug.Log("html : " + html);
                    }
                }
            }
        }
        catch
        {
            // Any exception, including a timeout or no network, is reported as an empty string.
            return string.Empty;
        }
        return html;
    }

    public static void DeleteDirectory()
    {
        // The recursive delete removes everything under the folder, including the cached friend
        // pictures.
        Directory.Delete(Application.persistentDataPath, true);
    }
}
