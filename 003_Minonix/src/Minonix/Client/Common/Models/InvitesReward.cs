/*
 * Data holder for an invites reward: coin, dust and gem amounts, lists of added units and spells,
 * and artifact counts keyed by id.
 */
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models
{
    public class InvitesReward
    {
        public InvitesReward()
        {
        }

        public int Coins { get; set; }

        public int Dust { get; set; }

        public int Gems { get; set; }

        public List<UnitAddedResult> Units { get; set; }

        public List<SpellAddedResult> Spells { get; set; }

        public Dictionary<int, int> Artifacts { get; set; }
    }
}
