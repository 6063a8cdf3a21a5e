/*
 * Grants an achievement 0.1 s after start, unless it is already set, when ShopManager's collected
 * guns include every name in allGuns. With no ShopManager nothing is checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SteamAchievements;
using Quantized.Game.Singleton;
using Quantized.Controllers;
using Quantized.Game.SaveDatas.Shop;

namespace Quantized.Game.AchievementsUse
{
    public class AchieveAllWeapons : MonoBehaviour
    {
        //resize in editor and fill string array
        public SteamAchieveManager.AchieveNames achievement;

        /// <summary>
        /// Must not be null; names are matched exactly.
        /// </summary>
        public String[] allGuns;

        public IEnumerator Start()
        {
            yield return new WaitForSeconds(0.1f);
            if (SingleDontDestroy<SteamAchieveManager>.instance != null &&
                SingleDontDestroy<SteamAchieveManager>.instance.IsAchieve(this.achievement) == true)
            {
                yield break;
            }

            if (SingleDontDestroy<ShopManager>.instance != null)
            {
                List<string> guns = SingleDontDestroy<ShopManager>.instance.allCollectedGuns;
                Int32 currentCount = 0;
                // A name listed twice in allGuns counts twice when collected, so allGuns a, a, b
                // with collected a, b still reaches 3 of 3.
                foreach (string g in this.allGuns)
                {
                    if (guns.Contains(g))
                    {
                        ++currentCount;
                    }
                }
                // An empty allGuns gives 0 of 0 and grants the achievement.
                if (currentCount >= this.allGuns.Length)
                {
                    if (SingleDontDestroy<SteamAchieveManager>.instance != null)
                    {
                        SingleDontDestroy<SteamAchieveManager>.instance.OnAchieve(this.achievement);
                    }
                }
            }
        }
    }
}
