/*
 * Unlocks an achievement once. OnAchieve returns early when IsAchieve finds the name in
 * AchieveLocal's list. Otherwise it adds the name there, sets it and stores the stats through
 * SteamStats, then raises evtSetAchievement. Both stores key an achievement by the enum member's
 * name, a string such as "firstKey". OnAchieve reads AchieveLocal.instance without a check, so an
 * AchieveLocal must exist before it is called.
 */
using System;
using Quantized.Controllers;
using Quantized.Game.SaveDatas.Achieve;
using Steam;

namespace Quantized.Game.SteamAchievements
{
    /// <summary>
    /// Unlocks achievements: records each in AchieveLocal, sets and stores it on Steam, and
    /// announces it through evtSetAchievement, once.
    /// </summary>
    public class SteamAchieveManager : SingleDontDestroy<SteamAchieveManager>
    {
        /// <summary>
        /// Names, not numbers, reach AchieveLocal and SteamStats through ToString, so renaming a
        /// member changes the key it is stored and looked up under.
        /// </summary>
        public enum AchieveNames
        {
            firstKey = 0,
            allKeys = 1,
            allBlueprints = 2,
            allWeapons = 3,
            takeNewGun = 4,
            iKnowEveryCorner = 5,
            corner1 = 6,
            corner2 = 7,
            corner3 = 8,
            corner4 = 9
        }

        public event Action<AchieveNames> evtSetAchievement;

        public Boolean IsAchieve(AchieveNames achieve)
        {
            // False while no AchieveLocal instance exists, as well as when the name is not in its
            // list.
            return SingleDontDestroy<AchieveLocal>.instance != null &&
                SingleDontDestroy<AchieveLocal>.instance.IsAchievementExist(achieve.ToString()) == true;
        }

        public void OnAchieve(AchieveNames achieve)
        {
            // The early return keeps a second call for the same achievement from adding a
            // duplicate entry, calling Steam again or raising the event twice.
            if (this.IsAchieve(achieve) == true)
            {
                return;
            }
            SingleDontDestroy<AchieveLocal>.instance.achievements.Add(achieve.ToString());
            SteamStats.SetAchievement(achieve.ToString());
            SteamStats.StoreStats();
            // The event is null while nothing has subscribed.
            if (this.evtSetAchievement != null)
            {
                this.evtSetAchievement(achieve);
            }
        }
    }
}
