/*
 * Wraps the server's PvP info and looks up leagues in the configured league list, where each
 * league is a score range and the current league is the first range that contains Score. Update
 * compares the incoming score with the league of the old score before overwriting it, and records
 * whether the player rose, fell, won within the league or stayed calm. League rewards are stored
 * here and credited to the global user info.
 */
using System.Linq;
using Minonix.Client.Core;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models
{
    public class PvpInfo
    {
        private readonly ISettings _settings;

        public PvpInfo(ISettings settings, Motor.Protocol.Messages.PvpInfo pvpInfo)
        {
            _settings = settings;
            Score = pvpInfo.Score;
            // A TopScore of 0 from the server is read as unset and replaced by the current score.
            TopScore = pvpInfo.TopScore == 0 ? pvpInfo.Score : pvpInfo.TopScore;
            WinsForChest = pvpInfo.WinsForChest;
            CanGetChest = pvpInfo.CanGetChest;
        }

        public int Score { get; private set; }
        public int TopScore { get; private set; }
        public int WinsForChest { get; private set; }
        public bool CanGetChest { get; private set; }

        public UserReward PvpLeagueRewardInfo { get; set; }
        public UserReward LeagueProgressReward { get; set; }

        public PvpLeagueState PvpLeagueState = PvpLeagueState.Calm;

        /// <summary>
        /// Leagues are scanned in settings order, so if ranges overlap the first match wins, and a
        /// score that falls in no range gives null.
        /// </summary>
        public HeroesPvpLeague UserLeague
        {
            get
            {
                var currRank = Score;

                for (int i = 0; i < _settings.PvpLeagues.Count; i++)
                {
                    if (_settings.PvpLeagues[i].MinScore<=currRank&& _settings.PvpLeagues[i].MaxScore>=currRank)
                    {
                        return _settings.PvpLeagues[i];
                    }
                }
                return null;
            }

        }

        public void Update(Motor.Protocol.Messages.PvpInfo pvpInfo)
        {
            // This must run before Score is overwritten, because it compares the new score with
            // the league and value of the old one.
            CheckPvpLeagueState(pvpInfo.Score);
            Score = pvpInfo.Score;
            TopScore = pvpInfo.TopScore == 0 ? pvpInfo.Score : pvpInfo.TopScore;
            WinsForChest = pvpInfo.WinsForChest;
            CanGetChest = pvpInfo.CanGetChest;
        }

        public void SetLeagueReward(UserReward pvpLeagueRewardInfo, UserReward leagueProgressReward)
        {
                // A null argument keeps the previously stored reward; both stored rewards are then
                // passed to UpdateReward, which returns early on null.
                PvpLeagueRewardInfo = pvpLeagueRewardInfo ?? PvpLeagueRewardInfo;
                LeagueProgressReward = leagueProgressReward ?? LeagueProgressReward;
                    App.Instance.UserInfo.UpdateReward(PvpLeagueRewardInfo);
                    App.Instance.UserInfo.UpdateReward(LeagueProgressReward);
        }

        /// <summary>
        /// Returns the league after the current one in list order; if the current league is last,
        /// or no league matches, the result is null.
        /// </summary>
        public HeroesPvpLeague NextUserLeague()
        {
            var currRank = Score;

            for (int i = 0; i < _settings.PvpLeagues.Count; i++)
            {
                if (_settings.PvpLeagues[i].MinScore <= currRank && _settings.PvpLeagues[i].MaxScore >= currRank 
                    && i+1< _settings.PvpLeagues.Count)
                {
                    return _settings.PvpLeagues[i+1];
                }
            }
            return null;
        }

        public HeroesPvpLeague LeagueByScore(int rank)
        {
            for (int i = 0; i < _settings.PvpLeagues.Count; i++)
            {
                if (_settings.PvpLeagues[i].MinScore <= rank && _settings.PvpLeagues[i].MaxScore >= rank)
                {
                    return _settings.PvpLeagues[i];
                }
            }
            return null;
        }

        public void SetLeagueRewardForTest(UserReward pvpLeagueRewardInfo)
        {
            this.PvpLeagueRewardInfo = pvpLeagueRewardInfo;
        }

        private void CheckPvpLeagueState(int currentRank)
        {
            var currLegue = UserLeague;

            // Example with a league of 100–199 and an old Score of 150: a new score of 210 gives
            // Up, 90 gives Down, 160 gives PvpWin, and 150 or 140 gives Calm.
            if (currentRank > currLegue.MaxScore)
            {
                PvpLeagueState = PvpLeagueState.Up;
            }
            else if (currentRank < currLegue.MinScore)
            {
                PvpLeagueState = PvpLeagueState.Down;
            }
            else if (currentRank > Score)
            {
                PvpLeagueState = PvpLeagueState.PvpWin;
            }
            else
                PvpLeagueState = PvpLeagueState.Calm;
        }
    }
}
