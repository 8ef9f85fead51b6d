/*
 * Holds the per-colour element table. GetElement returns the first Element whose colour matches,
 * or null when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using Motor.Shared.Enums;

namespace Motor.Model.Settings
{
    public class FactorsSettings : IFactorsSettings
    {
        public List<Element> Elements { get; set; }

        public IElement GetElement(ColorType color)
        {
            return Elements.FirstOrDefault(x => x.ElementType == color);
        }
    }
}
