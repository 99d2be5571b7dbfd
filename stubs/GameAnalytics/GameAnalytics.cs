// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): nothing is sent; each design event is
// recorded and printed.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> DesignEvents = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            DesignEvents.Add(eventName);
            Console.WriteLine("GameAnalytics design event " + eventName);
        }
    }
}
