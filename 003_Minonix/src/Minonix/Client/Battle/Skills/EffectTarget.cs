/*
 * Holds the result of target selection: whether the effect is a self effect, and the chosen units.
 * The unit list starts empty rather than null.
 */
using Minonix.Common.Models;
using System.Collections.Generic;

namespace Minonix.Client.Battle.Skills
{
    internal class EffectTarget
    {
        public EffectTarget()
        {
            Units = new List<Unit>();
        }

        public bool IsSelf { get; set; }

        public bool IsSelectable { get; set; }

        public List<Unit> Units { get; set; }
    }
}
