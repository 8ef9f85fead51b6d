/*
 * Groups a list of client effects with the extra target info that goes with them. EffectHolder
 * reads and writes the holder stored in that info.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class EffectEvent
    {
        public readonly List<Effect> Effects;

        public readonly TargetAdditionalInfo TargetAdditionalInfo;

        public EffectEvent(List<Effect> effects, TargetAdditionalInfo targetAdditionalInfo)
        {
            // The list is stored as given, so later changes to it are seen here.
            this.Effects = effects;
            this.TargetAdditionalInfo = targetAdditionalInfo;
        }

        public IUnitController EffectHolder
        {
            get { return this.TargetAdditionalInfo.Holder; }
            // Writes go straight to TargetAdditionalInfo, which therefore must not be null.
            set { this.TargetAdditionalInfo.Holder = value; }
        }

        public string Name { get; set; }
    }
}
