/*
 * Leaderboard screen that exposes its serialized widgets to its mediator and switches between two
 * list layouts: the shared list with a background for top and friends, and a separate my-league
 * list without the background. OnLoad raises OnEnableSignal after the base load, which the
 * mediator uses as its cue to fill the league header.
 */
using System;
using System.Linq;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens.Models;
using Motor.Model;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public class PvpLeaderboardScreenView : ScreenBase
    {
        [SerializeField]
        private tk2dUIToggleButtonGroup _toggleButtonGroup;
        [SerializeField]
        private LeaderboardListView _leaderboardListView;
        [SerializeField]
        private PvpLeaderboardInfo _pvpLeaderboardInfo;
        [SerializeField]
        private GameObject _loading;
        [SerializeField]
        private GameObject _notConnectedState;
        [SerializeField]
        private GameObject _listBgGameObject;
        [SerializeField]
        private MyLeagueListView _myLeagueListView;

        /// <summary>
        /// Created at construction, so the mediator can subscribe before the first OnLoad dispatch.
        /// </summary>
        private readonly Signal _onEnableSignal = new Signal();

        public GameObject ListBgGameObject { get { return _listBgGameObject; } }
        public Signal OnEnableSignal { get { return _onEnableSignal; } }
        public LeaderboardListView LeaderboardListView { get { return _leaderboardListView; } }
        public GameObject NotConnectedState { get { return _notConnectedState; } }
        public tk2dUIToggleButtonGroup ToggleButtonGroup { get { return _toggleButtonGroup; } }
        public GameObject Loading { get { return _loading; } }
        public MyLeagueListView MyLeagueListView { get { return _myLeagueListView; } }

        /// <summary>
        /// Hides the my-league list and shows the background and the shared list. ToList copies the
        /// array, and it throws ArgumentNullException on null, so callers must filter null first,
        /// as OnGetPvpLeaderboard does.
        /// </summary>
        public void InitializeList(ILeaderboardVo[] dataList)
        {
            MyLeagueListView.gameObject.SetActive(false);
            ListBgGameObject.SetActive(true);
            _leaderboardListView.gameObject.SetActive(true);
            _leaderboardListView.InitializeList(dataList.ToList());
        }

        /// <summary>
        /// The mirror image of InitializeList: the background and the shared list are hidden, and
        /// the array is passed on without copying.
        /// </summary>
        public void InitializeMyLeagueList(ILeaderboardVo[] dataList)
        {
            ListBgGameObject.SetActive(false);
            _leaderboardListView.gameObject.SetActive(false);
            MyLeagueListView.gameObject.SetActive(true);
            MyLeagueListView.Init(dataList);
        }

        /// <summary>
        /// The base load runs first and receives onComplete; the enable signal fires only after
        /// that.
        /// </summary>
        public override void OnLoad(Action onComplete = null)
        {
            base.OnLoad(onComplete);
            _onEnableSignal.Dispatch();
        }

        public override string GetTitle()
        {
            return "LEADERBOARD";
        }

        internal void InitializePvpInfo(PvpLeague userLeague, PvpLeague nextLeague, int userRank)
        {
            _pvpLeaderboardInfo.Initialize(userLeague, nextLeague, userRank);
        }
    }
}
