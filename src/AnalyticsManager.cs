using System.Collections;
using Analytics;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.IO;

public class AnalyticsManager : MonoBehaviour
{
    static bool isInitialized = false;

    public static void StartAnalyticsManager()
    {
#if UNITY_IOS
        MonoSingleton<Flurry>.Instance.StartSession("YOUR_FLURRY_IOS_API_KEY", "YOUR_FLURRY_ANDROID_API_KEY");
#elif UNITY_ANDROID
        MonoSingleton<Flurry>.Instance.StartSession("YOUR_FLURRY_IOS_API_KEY", "YOUR_FLURRY_ANDROID_API_KEY");
        Analytics.FlurryAndroid.SetReportLocation(false);
#endif
    }

    public static void Init()
    {
        isInitialized = true;
    }

    public static void WriteDebugLogsIntoFile(string EventName, Dictionary<string, object> param)
    {
        string filePath = Application.persistentDataPath + "/LogFile.txt";
        Debug.Log("file path is " + filePath);

        string currentLogToWrite = EventName;

        if (param != null)
            currentLogToWrite = EventName + Json.Serialize(param);

        string existingData = null;

        if (File.Exists(filePath))
        {
            existingData = File.ReadAllText(filePath);
            File.Delete(filePath);
        }

        existingData += currentLogToWrite + "\n";

        File.WriteAllText(filePath, existingData);
        Debug.Log("The data stored  ////////" + existingData);
    }

    public static void FireAnalyticsEvent(AnalyticsEventType EventName, Dictionary<string, object> param)
    {
        if (!isInitialized)
            return;

        WriteDebugLogsIntoFile(EventName.ToString(), param);

        FireAnalyticsEvent(EventName.ToString(), null, null, null, param);
    }

    public static void FireAnalyticsEvent(string EventName, string Category, Dictionary<string, object> param)
    {
        FireAnalyticsEvent(EventName, Category, null, null, param);
    }

    public static void FireAnalyticsEvent(string EventName, string Category, string SubCategory, Dictionary<string, object> param)
    {
        FireAnalyticsEvent(EventName, Category, SubCategory, null, param);
    }

    public static void FireAnalyticsEvent(string EventName, string Category, string SubCategory, string SubSubCategory, Dictionary<string, object> param)
    {
        Debug.Log("Event" + EventName + "is Fired////////////");
        CreateAndFireFlurryEvent(EventName, Category, SubCategory, SubSubCategory, param);
    }

    static void CreateAndFireSKEvent(string EventName, string Category, string SubCategory, string SubSubCategory, Dictionary<string, object> param)
    {
        if (isInitialized)
        {
            Hashtable extra;

            if (param != null)
                extra = new Hashtable(param);
            else
                extra = new Hashtable();

            if (!string.IsNullOrEmpty(Category))
                extra.Add("Category", Category);
            if (!string.IsNullOrEmpty(SubCategory))
                extra.Add("SubCategory", SubCategory);
            if (!string.IsNullOrEmpty(SubSubCategory))
                extra.Add("SubSubCategory", SubSubCategory);
        }
    }

    static void CreateAndFireFlurryEvent(string EventName, string Category, string SubCategory, string SubSubCategory, Dictionary<string, object> param)
    {
        Dictionary<string, string> extra = new Dictionary<string, string>();

        if (!string.IsNullOrEmpty(Category))
            extra.Add("Category", Category);
        if (!string.IsNullOrEmpty(SubCategory))
            extra.Add("SubCategory", SubCategory);
        if (!string.IsNullOrEmpty(SubSubCategory))
            extra.Add("SubSubCategory", SubSubCategory);

        if (param != null && param.Count > 0)
        {
            foreach (string key in param.Keys)
            {
                if (param[key] != null)
                    extra.Add(key, param[key].ToString());
            }
        }

        if (extra != null && extra.Count > 0)
            MonoSingleton<Flurry>.Instance.LogEvent(EventName, extra);
        else
            MonoSingleton<Flurry>.Instance.LogEvent(EventName);
    }

    public static void FireLaunchTestEvent(string eventName) { }

    static void CreateAndFireFireBaseEvent(string EventName, string Category, string SubCategory, string SubSubCategory, Dictionary<string, object> param)
    {
    }

    static void AttributionCallback(string data) { }

    public static bool IsFirstLaunchEventTriggered(string eventName)
    {
        if (!PlayerPrefs.HasKey(eventName))
            PlayerPrefs.SetInt(eventName, 0);
        return (PlayerPrefs.GetInt(eventName) == 1 ? false : true);
    }

    public static void SetFirstLaunchEvent(string eventName)
    {
        PlayerPrefs.SetInt(eventName, 1);
    }
}
