using System;
using System.Collections.Generic;
using Quantized.Controllers;

namespace Quantized.Game.SaveDatas.Achieve
{
    /// <summary>
    /// Local store of the unlocked achievements, by name.
    /// </summary>
    public class AchieveLocal : SingleDontDestroy<AchieveLocal>
    {
        public List<String> achievements = new List<String>();

        public Boolean IsAchievementExist(String name)
        {
            return this.achievements.Contains(name);
        }
    }
}
