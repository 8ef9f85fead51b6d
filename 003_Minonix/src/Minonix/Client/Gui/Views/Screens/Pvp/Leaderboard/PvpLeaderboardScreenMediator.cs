/*
 * Drives the PvP leaderboard screen by keeping one cached array per tab (top, my league, friends)
 * and asking for data only when that tab's cache is null. A tab change goes through
 * LeadeboardTabOnChange, which records _currentTab and calls a Get* method. That method either
 * replays the cached array through OnGetPvpLeaderboard or shows the loading indicator and
 * dispatches GetPvpLeaderboardContentSignal. Replies come back through
 * UpdatePvpLeaderboardModelSignal into OnGetPvpLeaderboard, which stores each array and draws it
 * only when its type still matches _currentTab. OnEnableHandler fills the league header and starts
 * listening for social-friends updates.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public class PvpLeaderboardScreenMediator : Mediator
    {
        /// <summary>
        /// Per-tab caches; null means the tab has not been loaded yet, so its Get* method sends a
        /// request instead of replaying.
        /// </summary>
        private ILeaderboardVo[] _topPlayersVo;
        private ILeaderboardVo[] _friendsPlayersVo;
        private ILeaderboardVo[] _myLeaguePlayersVo;
        /// <summary>
        /// The only tab whose reply may be drawn; replies of other types are just cached. Until the
        /// first tab change it holds the enum's default value.
        /// </summary>
        private GameEvent _currentTab;

        [Inject]
        public PvpLeaderboardScreenView View { get; set; }
        [Inject]
        public IApp App { get; set; }
        [Inject]
        public GetLeaderboardContentSignal GetPvpLeaderboardContentSignal { get; set; }
        [Inject]
        public UpdateLeaderboardModelSignal UpdatePvpLeaderboardModelSignal { get; set; }
        [Inject]
        public OnGetSocialFriendsSignal OnGetSocialFriendsSignal { get; set; }

        /// <summary>
        /// Every subscription made here is undone in OnRemove, so the two sets must be kept
        /// matched.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            View.ToggleButtonGroup.OnChange += LeadeboardTabOnChange;
            View.OnEnableSignal.AddListener(OnEnableHandler);
            UpdatePvpLeaderboardModelSignal.AddListener(OnGetPvpLeaderboard);
        }

        public override void OnRemove()
        {
            View.ToggleButtonGroup.OnChange -= LeadeboardTabOnChange;
            View.OnEnableSignal.RemoveListener(OnEnableHandler);
            UpdatePvpLeaderboardModelSignal.RemoveListener(OnGetPvpLeaderboard);
            base.OnRemove();
        }

        /// <summary>
        /// When the league is null, the header is skipped and only a warning is logged, but the
        /// friends listener is still added. As a result, a social link reported while the screen is
        /// open runs GetLeaderboardFriends.
        /// </summary>
        private void OnEnableHandler()
        {
            var userRank = App.PvpInfo.Score;
            var league = App.PvpInfo.UserLeague;
            var nextLeague = App.PvpInfo.NextUserLeague();

            if (league == null)
            {
                LogService.Warning(this, LogType.PvP, "Pvp leagues missed, userRank: ", userRank);
            }
            else
            {
                View.InitializePvpInfo(league, nextLeague, userRank);
            }

            OnGetSocialFriendsSignal.AddListener(GetLeaderboardFriends);
        }

        /// <summary>
        /// Returns the toggle group to the first tab and drops all three caches, so each tab asks
        /// for fresh data the next time it is requested; also removes the friends listener added in
        /// OnEnableHandler.
        /// </summary>
        private void OnDisable()
        {
            View.ToggleButtonGroup.SelectedIndex = 0;
            _topPlayersVo = null;
            _friendsPlayersVo = null;
            _myLeaguePlayersVo = null;

            OnGetSocialFriendsSignal.RemoveListener(GetLeaderboardFriends);
        }

        /// <summary>
        /// Index 0 is top, 1 is my league and 2 is friends; any other index changes nothing.
        /// Friends without a social link hides both lists and the background and shows the
        /// not-connected panel without sending any request.
        /// </summary>
        private void LeadeboardTabOnChange(tk2dUIToggleButtonGroup tk2DUiToggleButtonGroup)
        {
            switch (tk2DUiToggleButtonGroup.SelectedIndex)
            {
                case 0:
                    _currentTab = GameEvent.GetPvpLeaderboardTop;
                    View.NotConnectedState.gameObject.SetActive(false);
                    GetTopPlayers();
                    break;
                case 1:
                    _currentTab = GameEvent.GetPvpLeaderboardMyLeague;
                    View.NotConnectedState.gameObject.SetActive(false);
                    GetMyLeaguePlayers();
                    break;
                case 2:
                    _currentTab = GameEvent.GetPvpLeaderboardFriends;
                    if (App.UserData.SocialLinked)
                    {
                        View.NotConnectedState.gameObject.SetActive(false);
                        GetLeaderboardFriends();
                    }
                    else
                    {
                        View.MyLeagueListView.gameObject.SetActive(false);
                        View.LeaderboardListView.gameObject.SetActive(false);
                        View.ListBgGameObject.SetActive(false);
                        View.NotConnectedState.gameObject.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// A null array is ignored completely, which leaves the loading indicator as it was. Top
        /// and friends share InitializeList, while my league uses its own list. Loading is hidden
        /// on any non-null reply, including one for a tab that is not shown.
        /// </summary>
        private void OnGetPvpLeaderboard(GameEvent type, ILeaderboardVo[] leaderboardVo)
        {
            if (leaderboardVo != null)
            {
                switch (type)
                {
                    case GameEvent.GetPvpLeaderboardTop:
                        _topPlayersVo = leaderboardVo;
                        if (_currentTab == GameEvent.GetPvpLeaderboardTop)
                        {
                            View.InitializeList(_topPlayersVo);
                        }
                        break;
                    case GameEvent.GetPvpLeaderboardFriends:
                        _friendsPlayersVo = leaderboardVo;
                        if (_currentTab == GameEvent.GetPvpLeaderboardFriends)
                        {
                            View.InitializeList(_friendsPlayersVo);
                        }
                        break;
                    case GameEvent.GetPvpLeaderboardMyLeague:
                        _myLeaguePlayersVo = leaderboardVo;
                        if (_currentTab == GameEvent.GetPvpLeaderboardMyLeague)
                        {
                            View.InitializeMyLeagueList(_myLeaguePlayersVo);
                        }
                        break;
                }
                View.Loading.SetActive(false);
            }
        }

        /// <summary>
        /// Called both from the tab switch and from OnGetSocialFriendsSignal. It hides the
        /// not-connected panel itself because the signal path skips the tab switch's SetActive
        /// call.
        /// </summary>
        private void GetLeaderboardFriends()
        {
            View.NotConnectedState.gameObject.SetActive(false);

            if (_friendsPlayersVo != null)
            {
                OnGetPvpLeaderboard(GameEvent.GetPvpLeaderboardFriends, _friendsPlayersVo);
            }
            else
            {
                View.Loading.SetActive(true);
                GetPvpLeaderboardContentSignal.Dispatch(GameEvent.GetPvpLeaderboardFriends);
            }
        }

        /// <summary>
        /// A cached array is replayed at once through OnGetPvpLeaderboard; otherwise the reply
        /// arrives later through UpdatePvpLeaderboardModelSignal, and the loading indicator stays
        /// on until then.
        /// </summary>
        private void GetTopPlayers()
        {
            if (_topPlayersVo != null)
            {
                OnGetPvpLeaderboard(GameEvent.GetPvpLeaderboardTop, _topPlayersVo);
            }
            else
            {
                View.Loading.SetActive(true);
                GetPvpLeaderboardContentSignal.Dispatch(GameEvent.GetPvpLeaderboardTop);
            }
        }

        private void GetMyLeaguePlayers()
        {
            if (_myLeaguePlayersVo != null)
            {
                OnGetPvpLeaderboard(GameEvent.GetPvpLeaderboardMyLeague, _myLeaguePlayersVo);
            }
            else
            {
                View.Loading.SetActive(true);
                GetPvpLeaderboardContentSignal.Dispatch(GameEvent.GetPvpLeaderboardMyLeague);
            }
        }
    }
}
