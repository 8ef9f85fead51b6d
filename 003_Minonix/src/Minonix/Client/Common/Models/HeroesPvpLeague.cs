/*
 * Wraps a PvpLeague with an extra id, copying the identifier, score bounds, reward and progress
 * rewards from the given league into this new instance.
 */
using Motor.Model;

namespace Minonix.Client.Common.Models
{
    public class HeroesPvpLeague : PvpLeague
    {
        public HeroesPvpLeague(PvpLeague league, int id)
        {
            this.Identifier = league.Identifier;
            this.MaxScore = league.MaxScore;
            this.MinScore = league.MinScore;
            this.Reward = league.Reward;
            this.ProgressRewards = league.ProgressRewards;
            Id = id;
        }

        public int Id { get; private set; }
    }
}
