// Stand-in for the Umeng analytics SDK (namespace Umeng), a service that can't be had here: each
// call prints one line starting "[umeng]" with its arguments, so a run shows what the game reported.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Player.Print("[umeng] start " + appKey + " " + channelId); }
        public static void Event(string eventId) { Player.Print("[umeng] event " + eventId); }
        public static void Event(string eventId, string label) { Player.Print("[umeng] event " + eventId + " " + label); }
        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Player.Print("[umeng] event " + eventId + " " + string.Join(" ", attributes.Select(p => p.Key + "=" + p.Value)));
        }
        public static void onPause() { Player.Print("[umeng] pause"); }
        public static void onResume() { Player.Print("[umeng] resume"); }
        public static void onKillProcess() { Player.Print("[umeng] kill process"); }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { Player.Print("[umeng] start level " + level); }
        public static void FinishLevel(string level) { Player.Print("[umeng] finish level " + level); }
        public static void FailLevel(string level) { Player.Print("[umeng] fail level " + level); }
    }
}
