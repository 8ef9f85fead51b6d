/*
 * Unity view for the boss leaderboard. It forwards back-button clicks and toggle-group changes as
 * strange signals and exposes the loading object to the mediator. It fills one shared list with
 * either top-player rows or reward rows. Awake builds one extra player row under a fixed anchor,
 * which shows the user's own entry on the top tab. Applying a model re-dispatches the selected tab
 * index, so the mediator loads whichever tab is selected at that moment.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    using JetBrains.Annotations;
    using Common;
    using Client.Common.Models.GameEvents.WorldBoss;
    using Screens;
    using Screens.Models;
    using strange.extensions.signal.impl;
    using UnityEngine;

    public class BossLeaderboardView : SubView<WorldBossEventInfo>
    {
        [SerializeField]
        [UsedImplicitly] private tk2dUIItem _backButton;
        [SerializeField]
        [UsedImplicitly] private tk2dUIToggleButtonGroup _toggleButtonGroup;
        [SerializeField]
        [UsedImplicitly] private BossLeaderboardList _leaderboardList;
        [SerializeField]
        [UsedImplicitly] private GameObject _loading;
        [SerializeField]
        [UsedImplicitly] private Transform _topPlayerItemTransform;
        [SerializeField]
        [UsedImplicitly] private GameObject _rewardsDescription;

        /// <summary>
        /// The prefab is loaded in Awake. _playersItem is its single instance, visible only while
        /// the top-players list is shown.
        /// </summary>
        private PlayerLeaderboardItem _playerItemPrefab;
        private PlayerLeaderboardItem _playersItem;

        public Signal BackSignal
        {
            get { return _backSignal; }
        }

        private readonly Signal _backSignal = new Signal();

        public Signal<int> ChangeTabSignal
        {
            get { return _onChangeTabSignal; }
        }

        private readonly Signal<int> _onChangeTabSignal = new Signal<int>();

        public GameObject Loading
        {
            get { return _loading; }
        }

        /// <summary>
        /// Fills the list, shows the pinned row and hides the rewards description. Then it copies
        /// the first entry marked IsUser into the pinned row. If no entry is the user, the pinned
        /// row stays visible with whatever it showed before.
        /// </summary>
        public void InitializeTopPlayersList(ILeaderboardVo[] dataList)
        {
            _leaderboardList.InitializeTop(dataList);
            _playersItem.gameObject.SetActive(true);
            _rewardsDescription.SetActive(false);
            for (int i = 0; i < dataList.Length; i++)
            {
                if (dataList[i].IsUser)
                {
                    _playersItem.Initialize(dataList[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Reverses the visibility set by InitializeTopPlayersList, so the two methods can be
        /// called in either order.
        /// </summary>
        public void InitializeRewardsList(ILeaderboardVo[] dataList)
        {
            _leaderboardList.InitializeRewards(dataList);
            _playersItem.gameObject.SetActive(false);
            _rewardsDescription.SetActive(true);
        }

        /// <summary>
        /// The model's contents are not read here. The selected index is sent so the mediator
        /// requests or redraws data for the tab that is already selected.
        /// </summary>
        protected override void OnApplyModel(WorldBossEventInfo model)
        {
            _onChangeTabSignal.Dispatch(_toggleButtonGroup.SelectedIndex);
        }

        /// <summary>
        /// The row is parented and then reset to local zero so it sits exactly on the anchor. It
        /// stays hidden until a top-players list is drawn.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _playerItemPrefab = HeroesAssetManager.Instance.GetAsset<PlayerLeaderboardItem>("UI/View/WorldBoss/PlayersLeaderboardItem.prefab");
            _playersItem = Instantiate(_playerItemPrefab);
            _playersItem.transform.parent = _topPlayerItemTransform;
            _playersItem.transform.localPosition = Vector3.zero;
            _playersItem.gameObject.SetActive(false);
        }

        /// <summary>
        /// Subscribed on enable and removed on disable, so clicks are forwarded only while the view
        /// is active and repeated enabling does not stack handlers.
        /// </summary>
        [UsedImplicitly]
        private void OnEnable()
        {
            _backButton.OnClick += OnBack;
            _toggleButtonGroup.OnChange += ToggleButtonGroupOnChangeHandler;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _backButton.OnClick -= OnBack;
            _toggleButtonGroup.OnChange -= ToggleButtonGroupOnChangeHandler;
        }

        private void ToggleButtonGroupOnChangeHandler(tk2dUIToggleButtonGroup toggleButtonGroup)
        {
            _onChangeTabSignal.Dispatch(toggleButtonGroup.SelectedIndex);
        }

        private void OnBack()
        {
            _backSignal.Dispatch();
        }
    }
}
