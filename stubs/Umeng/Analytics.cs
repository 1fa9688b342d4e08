// Stand-in for the Umeng analytics Unity plugin (Umeng.Analytics, Umeng.GA): records nothing and sends nothing.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void Event(string eventId, string label)
        {
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
        }
    }

    public class GA : Analytics
    {
        public static void ProfileSignIn(string userId, string provider)
        {
        }

        public static void Use(string item, int amount, double price)
        {
        }
    }
}
