/*
 * Wraps a spell effect applied to a unit, tracking its total duration and the duration still
 * remaining.
 */
using Minonix.Common.Models;

namespace Minonix.Client.Battle.Models
{
    public class UnitSpellEffect
    {
        public UnitSpellEffect(SpellEffect effect, int duration = 1)
        {
            Effect = effect;
            // Duration is stored doubled, so the default 1 becomes 2.
            Duration = duration * 2;
            DurationLeft = Duration;
        }

        public SpellEffect Effect { get; private set; }
        public int Duration { get; private set; }
        public int DurationLeft { get; set; }
    }
}
