/*
 * Plain data for one clan member row: position, level, name, PvP score, character id, clan rights,
 * online flag, a text last-online value, an own-user flag and an int-to-int boss damage map.
 */
using Motor.Shared;
using Motor.Shared.Enums;
using System.Collections.Generic;

namespace Minonix.Client.Common.Models
{
    public class ClanMemberModel
    {
        public int Position { get; set; }
        public int Level { get; set; }
        public string Name { get; set; }
        public int PvpScore { get; set; }
        public ObjectId CharacterId { get; set; }
        public ClanRights Rights { get; set; }
        public bool IsOnline { get; set; }
        public string WasOnline { get; set; }
        public bool IsUser { get; set; }
        public Dictionary<int, int> BossGivenDamage { get; set; }
    }
}
