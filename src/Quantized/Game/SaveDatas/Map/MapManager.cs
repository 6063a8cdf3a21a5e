using System;
using System.Collections.Generic;
using Quantized.Controllers;

namespace Quantized.Game.SaveDatas.Map
{
    /// <summary>
    /// What the player has collected on the maps.
    /// </summary>
    public class MapManager : SingleDontDestroy<MapManager>
    {
        public List<String> allCollectBlueprintNames = new List<String>();
    }
}
