/*
 * Grants an achievement when a living player enters a box placed relative to this object. Update
 * tests the box each frame until one grant has been sent, and deactivates the object once the
 * manager reports the achievement. OnDrawGizmos draws the same box in the editor.
 */
using System;
using UnityEngine;
using Quantized.Game.Singleton;
using Quantized.Controllers;
using Quantized.Game.SteamAchievements;
using Quantized.Game.Units.Player;

namespace Quantized.Game.AchievementsUse
{
    public class AchieveUserInArea : MonoBehaviour
    {
        [Serializable]
        public class Area
        {
            public Vector2 position;
            public Vector2 size;
        }



        public Area area;
        public SteamAchieveManager.AchieveNames achievement;

        /// <summary>
        /// Set after the grant is sent, so the overlap test stops.
        /// </summary>
        private Boolean isTryAchieve = false;



        public virtual void OnDrawGizmos()
        {
            if (this.area != null)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(((Vector2)this.transform.position + this.area.position), this.area.size);
            }
        }

        public void Update()
        {
            if (SingleDontDestroy<SteamAchieveManager>.instance != null &&
                SingleDontDestroy<SteamAchieveManager>.instance.IsAchieve(this.achievement) == true)
            {
                this.gameObject.SetActive(false);
                return;
            }
            if (this.isTryAchieve == true)
            {
                return;
            }

            Vector2 pos = ((Vector2)this.transform.position + this.area.position);
            Vector2 p05 = this.area.size * 0.5f;
            // The box spans pos minus and plus half the size: an object at (10, 2) with offset (0,
            // 0) and size (4, 2) gives corners (8, 1) and (12, 3). Only the one collider returned
            // is examined.
            Collider2D hit = Physics2D.OverlapArea(pos - p05, pos + p05, LayersManager.LAYER_MASK_PLAYER);
            if (hit != null)
            {
                Guy guy = hit.GetComponent<Guy>();
                if (guy != null && guy.isDie == false && SingleDontDestroy<SteamAchieveManager>.instance != null)
                {
                    SingleDontDestroy<SteamAchieveManager>.instance.OnAchieve(this.achievement);
                    this.isTryAchieve = true;
                }
            }
        }
    }
}
