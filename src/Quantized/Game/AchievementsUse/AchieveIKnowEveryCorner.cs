/*
 * Grants a combined achievement once every achievement in cornersAchieve is recorded in
 * AchieveLocal, checked 0.1 s after start unless already set. Names are looked up by enum name. A
 * null or empty list, or a missing AchieveLocal, grants nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using Quantized.Game.SteamAchievements;
using Quantized.Game.Singleton;
using Quantized.Controllers;
using Quantized.Game.SaveDatas.Achieve;

namespace Quantized.Game.AchievementsUse
{
    public class AchieveIKnowEveryCorner : MonoBehaviour
    {
        public SteamAchieveManager.AchieveNames achievement;
        public SteamAchieveManager.AchieveNames[] cornersAchieve;

        public IEnumerator Start()
        {
            yield return new WaitForSeconds(0.1f);
            if (SingleDontDestroy<SteamAchieveManager>.instance != null && SingleDontDestroy<SteamAchieveManager>.instance.IsAchieve(this.achievement) == true)
            {
                yield break;
            }

            if ((this.cornersAchieve != null) &&
                (this.cornersAchieve.Length > 0) &&
                (SingleDontDestroy<AchieveLocal>.instance != null))
            {
                // Counts down the missing ones: with 3 corners of which 2 are recorded, 1 is left
                // and nothing is granted.
                Int32 countDif = this.cornersAchieve.Length;
                foreach (SteamAchieveManager.AchieveNames sn in this.cornersAchieve)
                {
                    // A corner listed twice is subtracted twice.
                    if (SingleDontDestroy<AchieveLocal>.instance.IsAchievementExist(sn.ToString()) == true)
                    {
                        --countDif;
                    }
                }
                if (countDif < 1)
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
