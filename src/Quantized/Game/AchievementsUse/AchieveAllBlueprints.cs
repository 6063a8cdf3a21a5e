/*
 * Grants an achievement once every configured blueprint has been collected, checked once per scene
 * start after a 0.1 s wait. It stops early if the achievement is already set. Without a
 * SteamAchieveManager the count still runs but nothing is granted.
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
    public class AchieveAllBlueprints : MonoBehaviour
    {
        //resize in editor and fill string array
        public SteamAchieveManager.AchieveNames achievement;

        public string[] allBlueprints;

        public IEnumerator Start()
        {
            yield return new WaitForSeconds(0.1f);
            if (SingleDontDestroy<SteamAchieveManager>.instance != null && SingleDontDestroy<SteamAchieveManager>.instance.IsAchieve(this.achievement) == true)
            {
                yield break;
            }

            // MapManager.instance must exist here.
            List<String> blueprints = SingleDontDestroy<MapManager>.instance.allCollectBlueprintNames;
            Int32 allCount = (this.allBlueprints != null) ? this.allBlueprints.Length : 0;
            Int32 currentCount = 0;

            if ((allCount > 0) && (blueprints != null) && (blueprints.Count > 0))
            {
                // Each collected name counts once if some configured entry contains it, so
                // collected gun_a and gun_b against bp_gun_a and bp_gun_b give 2 of 2.
                foreach (string bpName in blueprints)
                {
                    foreach (string bp in this.allBlueprints)
                    {
                        if (bp.Contains(bpName))
                        {
                            ++currentCount;
                            break;
                        }
                    }
                }
            }
            // With allBlueprints empty or unset the target is 0, so the achievement is granted.
            if (currentCount >= allCount)
            {
                if (SingleDontDestroy<SteamAchieveManager>.instance != null)
                {
                    SingleDontDestroy<SteamAchieveManager>.instance.OnAchieve(this.achievement);
                }
            }
        }
    }
}
