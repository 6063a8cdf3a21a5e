using System;

namespace Quantized.Game.Singleton
{
    /// <summary>
    /// Physics layers of the game.
    /// </summary>
    public static class LayersManager
    {
        /// <summary>
        /// Mask of the player's layer, user layer 8.
        /// </summary>
        public static readonly Int32 LAYER_MASK_PLAYER = 1 << 8;
    }
}
