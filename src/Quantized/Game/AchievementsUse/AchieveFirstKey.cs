/*
 * Grants an achievement 0.1 s after start when MapManager lists at least one collected blueprint
 * name, unless it is already set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SteamAchievements;
using Quantized.Game.Singleton;
using Quantized.Controllers;

namespace Quantized.Game.AchievementsUse
{
    public class AchieveFirstKey : MonoBehaviour
    {
        public SteamAchieveManager.AchieveNames achievement;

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
            // Without a SteamAchieveManager the check still runs but grants nothing.
            if (blueprints.Count > 0)
            {
                if (SingleDontDestroy<SteamAchieveManager>.instance != null)
                {
                    SingleDontDestroy<SteamAchieveManager>.instance.OnAchieve(this.achievement);
                }
            }
        }
    }
}
