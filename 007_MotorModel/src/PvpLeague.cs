/*
 * Describes a league band given by a score range, with the user XP it grants, its reward items and
 * the rewards at each progress step.
 */
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Motor.Model
{
    public class PvpLeague
    {
        public string Identifier { get; set; }

        public int MinScore { get; set; }

        public int MaxScore { get; set; }

        public int UserXp { get; set; }

        public List<GameItem> Reward { get; set; }

        public List<PvpLeagueProgressReward> ProgressRewards { get; set; }
    }
}
