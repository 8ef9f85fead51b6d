/*
 * Holds client-side gameplay tuning values. The constructor fills in defaults, such as a 1.5
 * critical hit multiplier and a bonus bound of 100, and every property stays settable afterwards.
 */
namespace Minonix.Client.Core
{
    /// <summary>
    /// Client game settings.
    /// </summary>
    public class ClientGameSettings
    {
        /// <summary>
        /// Min lenght for matched sequence.
        /// </summary>
        public const byte MatchMinLen = 3;

        /// <summary>
        /// Sets defaults only; nothing here loads or validates other values.
        /// </summary>
        public ClientGameSettings()
        {
            CriticalHitMultiplier = 1.5;
            BonusForAdditionalBound = 100;
            BonusForBaseAdditionalBelowBound = 10;
            BonusForCascadeAdditionalBelowBound = 3;
            BonusForAdditionalAboveBound = 1;
        }

        public double CriticalHitMultiplier { get; set; }

        public int BonusForAdditionalBound { get; set; }

        public int BonusForBaseAdditionalBelowBound { get; set; }

        public int BonusForCascadeAdditionalBelowBound { get; set; }

        public int BonusForAdditionalAboveBound { get; set; }
    }
}
