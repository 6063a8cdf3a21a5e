/*
 * Grants an achievement 0.1 s after start, unless it is already set, when the number of collected
 * blueprint names reaches allKeysCountMax.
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
    public class AchieveAllKeys : MonoBehaviour
    {
        public SteamAchieveManager.AchieveNames achievement;

        /// <summary>
        /// The target count; every entry in MapManager's list counts, duplicates included.
        /// </summary>
        public Int32 allKeysCountMax = 29;

        public IEnumerator Start()
        {
            yield return new WaitForSeconds(0.1f);
            if (SingleDontDestroy<SteamAchieveManager>.instance != null &&
                SingleDontDestroy<SteamAchieveManager>.instance.IsAchieve(this.achievement) == true)
            {
                yield break;
            }

            // MapManager.instance and its list must exist here.
            List<String> blueprints = SingleDontDestroy<MapManager>.instance.allCollectBlueprintNames;
            // With the default 29, a list of 29 or more names grants it.
            if (blueprints.Count >= this.allKeysCountMax)
            {
                if (SingleDontDestroy<SteamAchieveManager>.instance != null)
                {
                    SingleDontDestroy<SteamAchieveManager>.instance.OnAchieve(this.achievement);
                }
            }
        }
    }
}
