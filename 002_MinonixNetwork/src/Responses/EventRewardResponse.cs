/*
 * Carries coin and gem counts, a second pair of user coin and gem counts, and added units and
 * spells under the EventReward code.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
    public class EventRewardResponse : ResponseBase
    {
        public override int Event
        {
            get { return Events.EventReward; }
        }

        public int Coins { get; set; }
        public int Gems { get; set; }
        public int UserCoins { get; set; }
        public int UserGems { get; set; }

        /// <summary>
        /// These lists are not initialised here, so they stay null unless the sender sets them.
        /// </summary>
        public List<UnitAddedResult> Units { get; set; }
        public List<SpellAddedResult> Spells { get; set; }
    }
}
