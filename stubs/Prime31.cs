// Stand-in for Prime31's Etcetera plugin (Prime31.EtceteraAndroid): local notifications are
// accepted and kept; cancelling clears them.
using System.Collections.Generic;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static readonly List<string> Scheduled = new List<string>();
        public static void cancelAllNotifications() { Scheduled.Clear(); }
    }
}
