using System;
using System.Collections.Generic;
using Quantized.Controllers;

namespace Quantized.Game.SaveDatas.Shop
{
    /// <summary>
    /// What the player has collected for the shop.
    /// </summary>
    public class ShopManager : SingleDontDestroy<ShopManager>
    {
        public List<String> allCollectedGuns = new List<String>();
    }
}
