/*
 * Shows the child object named after an achievement for showTime seconds whenever
 * SteamAchieveManager raises evtSetAchievement. The handler is attached in OnEnable and removed in
 * OnDisable, so it is attached only if the manager exists at enable time. Start maps the children
 * by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quantized.Game.Singleton;
using Quantized.Controllers;
using Quantized.Game.SteamAchievements;

namespace Quantized.Game.AchievementsUse.UI
{
    public class AchieveUI : SingleTemp<AchieveUI>
    {
        public Single showTime = 2f;



        Dictionary<String, GameObject> unitsAchieve = new Dictionary<String, GameObject>();



        public void OnEnable()
        {
            if (SingleDontDestroy<SteamAchieveManager>.instance != null)
            {
                SingleDontDestroy<SteamAchieveManager>.instance.evtSetAchievement += EvtNewAchievement;
            }
        }

        public void OnDisable()
        {
            if (SingleDontDestroy<SteamAchieveManager>.instance != null)
            {
                SingleDontDestroy<SteamAchieveManager>.instance.evtSetAchievement -= EvtNewAchievement;
            }
        }

        public void Start()
        {
            foreach (Transform unit in this.transform)
            {
                // Two children with the same name make Add throw.
                this.unitsAchieve.Add(unit.name, unit.gameObject);
            }
        }



        private void EvtNewAchievement(SteamAchieveManager.AchieveNames achieve)
        {
            GameObject unit;
            // Achievements without a matching child show nothing, and an event before Start finds
            // the map empty.
            if (this.unitsAchieve.TryGetValue(achieve.ToString(), out unit))
            {
                StartCoroutine(this.ShowCollectedAchievement(unit));
            }
        }

        /// <summary>
        /// If the same unit is shown twice, the first coroutine hides it early.
        /// </summary>
        IEnumerator ShowCollectedAchievement(GameObject unit)
        {
            unit.SetActive(true);
            yield return new WaitForSeconds(this.showTime);
            unit.SetActive(false);
        }
    }
}
