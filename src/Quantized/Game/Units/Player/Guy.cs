using System;
using UnityEngine;

namespace Quantized.Game.Units.Player
{
    /// <summary>
    /// The player.
    /// </summary>
    public class Guy : MonoBehaviour
    {
        /// <summary>
        /// True once the player is dead.
        /// </summary>
        public Boolean isDie = false;
    }
}
