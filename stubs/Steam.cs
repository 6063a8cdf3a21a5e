// Stands in for Steam's achievement service, which can't run here: it keeps the achievements
// set on it, and which of them are stored, and logs each one.
using System;
using System.Collections.Generic;

namespace Steam
{
    public static class SteamStats
    {
        /// <summary>Set on this account; stored holds those that StoreStats has saved.</summary>
        public static readonly HashSet<String> achievements = new HashSet<String>();
        public static readonly HashSet<String> stored = new HashSet<String>();

        public static Boolean SetAchievement(String name)
        {
            Console.WriteLine("[Steam] achievement set: {0}", name);
            return achievements.Add(name);
        }

        public static Boolean StoreStats()
        {
            stored.UnionWith(achievements);
            return true;
        }
    }
}
