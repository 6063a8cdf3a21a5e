/*
 * Grants an achievement 0.1 s after start, unless it is already set, when the shop's collected
 * guns hold anything beyond the basicGuns list.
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
    public class AchieveTakeNewGun : MonoBehaviour
    {
        //resize in editor and fill string array
        public SteamAchieveManager.AchieveNames achievement;

        /// <summary>
        /// Names to discount, matched exactly; must not be null.
        /// </summary>
        public String[] basicGuns;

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
                // A copy, so the shop keeps its guns; List.Remove drops only the first match.
                List<string> guns = new List<string>(SingleDontDestroy<ShopManager>.instance.allCollectedGuns);
                foreach (string g in this.basicGuns)
                {
                    guns.Remove(g);
                }
                // One copy of each basic gun is removed first. Collected pistol and rifle with
                // basic pistol leave rifle and grant the achievement; a second pistol would also
                // be left over and grant it.
                if (guns.Count > 0)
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
