// Stand-in for the Flurry analytics plugin (Analytics.Flurry, Analytics.FlurryAndroid): accepts the
// calls and keeps what was sent.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public class Flurry : MonoBehaviour
    {
        /// <summary>
        /// Events only gather in this list here; the real plugin sends them to Flurry.
        /// </summary>
        public readonly List<string> Sent = new List<string>();
        public bool SessionStarted { get; private set; }
        public void StartSession(string iosApiKey, string androidApiKey) { SessionStarted = true; }
        public void LogEvent(string eventName) { Sent.Add(eventName); }
        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Sent.Add(eventName + " " + MiniJSON.Json.Serialize(parameters));
        }
    }

    public static class FlurryAndroid
    {
        public static bool ReportLocation { get; private set; }
        public static void SetReportLocation(bool reportLocation) { ReportLocation = reportLocation; }
    }
}
