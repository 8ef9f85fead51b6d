/*
 * Plays the league progress reward as a modal overlay. StartShow stores the card, reward and
 * callback, waiting for the scene loader's LoadFinished if the loader is visible. The reward list
 * starts tiny at _centerTransform; if a card is given, it first flies to the centre at 1.5 times
 * scale and is hidden, and then the list grows. When the list has grown, the claim button slides
 * in and only then are the click handlers hooked. A click on the button or the block screen
 * background shrinks the list, runs the callback, clears the list and clears the pending reward in
 * App.Instance.PvpInfo.
 */
using System.Linq;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Scene;
using DG.Tweening;
using JetBrains.Annotations;
using Motor.Model;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Pvp.RankReward
{
    public class PvpLeagueRewardView : MonoBehaviour
    {
        [UsedImplicitly]
        [SerializeField]
        private BlockScreen _blockScreen;

        [UsedImplicitly]
        [SerializeField]
        private RankRewardsList _rewardList;

        [UsedImplicitly]
        [SerializeField]
        private Transform _centerTransform;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _claimBtn;

        /// <summary>
        /// Held between StartShow and the tween callbacks that run later.
        /// </summary>
        private GameObject _cardGameObject;
        private UserReward _userReward;
        private System.Action _onCompleteShowAction;

        /// <summary>
        /// Durations in seconds: the card's flight, and the list growing or shrinking.
        /// </summary>
        private float _moveCardTime = 0.4f;
        private float _showRewardsTime = 0.2f;
        /// <summary>
        /// The reward list's transform, cached in Awake; it is the target of the grow and shrink
        /// tweens.
        /// </summary>
        private Transform _transform;

        /// <summary>
        /// The list stays hidden until a reward is shown.
        /// </summary>
        public void Awake()
        {
            _transform = _rewardList.transform;
            _rewardList.gameObject.SetActive(false);
        }

        public void StartShow(GameObject card, UserReward leagueProgressReward, System.Action onCompleteAction)
        {
            _cardGameObject = card;
            _userReward = leagueProgressReward;
            _onCompleteShowAction = onCompleteAction;

            // While the loading screen is visible the animation is deferred, and OnLoadFinished
            // unsubscribes before showing.
            if (MonoSingleton<SceneLoader>.Instance.IsVisible)
            {
                MonoSingleton<SceneLoader>.Instance.LoadFinished += OnLoadFinished;
            }
            else
            {
                ShowRankReward();
            }
        }

        private void OnLoadFinished()
        {
            MonoSingleton<SceneLoader>.Instance.LoadFinished -= OnLoadFinished;
            ShowRankReward();
        }

        private void ShowRankReward()
        {
            _rewardList.gameObject.SetActive(true);
            _rewardList.Init(_userReward);

            _transform.position = _centerTransform.position;
            // Starting at 0.01 scale lets ShowCards grow the list from near nothing at the centre.
            _transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

            if (_cardGameObject != null)
            {
                _cardGameObject.gameObject.SetActive(true);
                var prop = new GoTweenConfig();
                prop.position(_centerTransform.position);
                prop.scale(new Vector3(1.5f, 1.5f, 1.5f));
                prop.rotation(Vector3.zero);
                prop.setEaseType(GoEaseType.Linear);
                prop.onComplete(tween =>
                {
                    _cardGameObject.gameObject.SetActive(false);
                    ShowCards();
                });
                // Earlier tweens on the card are killed so they cannot fight this flight.
                Go.killAllTweensWithTarget(_cardGameObject.transform);
                Go.to(_cardGameObject.transform, _moveCardTime, prop);
                // The block screen gets the same duration as the card flight.
                _blockScreen.SetBlock(0.5f, _moveCardTime);
            }
            else
            {
                ShowCards();
                _blockScreen.SetBlock(0.5f, _showRewardsTime);
            }
        }

        private void ShowCards()
        {
            var prop = new GoTweenConfig();
            prop.position(_centerTransform.position);
            // Fewer items are drawn larger: one item scales to 1.6, two to 1.2, and any other
            // count to 1.
            if (_rewardList.Items.Length == 1)
            {
                prop.scale(new Vector3(1.6f, 1.6f, 1.6f));
            }
            else if (_rewardList.Items.Length == 2)
            {
                prop.scale(new Vector3(1.2f, 1.2f, 1.2f));
            }
            else
            {
                prop.scale(Vector3.one);
            }

            prop.setEaseType(GoEaseType.Linear);
            prop.onComplete(tween =>
            {
                // The block screen's collider size changes only after the list has finished
                // growing.
                _blockScreen.ChangeColliderSize(true);
                ShowContinueButton();
            });

            Go.killAllTweensWithTarget(_transform);
            Go.to(_transform, _showRewardsTime, prop);
        }

        private void HideCards()
        {
            var prop = new GoTweenConfig();
            prop.position(_centerTransform.position);
            prop.scale(new Vector3(0.01f, 0.01f, 0.01f));
            prop.setEaseType(GoEaseType.Linear);
            Go.killAllTweensWithTarget(_transform);
            // When the list has shrunk, the callback runs and then the list clears its items.
            Go.to(_transform, _showRewardsTime, prop.onComplete(tween =>
            {
                if (_onCompleteShowAction != null)
                {
                    _onCompleteShowAction();
                }

                _rewardList.Clear(true);
            }));
        }

        private void ShowContinueButton()
        {
            if (_claimBtn != null)
            {
                _claimBtn.gameObject.SetActive(true);
                Go.killAllTweensWithTarget(_claimBtn.transform);

                // Go.from starts the button 5 units below its place and animates it back with a
                // BackOut overshoot; clicks are hooked only when it lands, so earlier clicks do
                // nothing.
                Go.from(_claimBtn.transform, 0.5f, new GoTweenConfig()
                    .position(Vector3.down * 5, true)
                    .setEaseType(GoEaseType.BackOut)
                    .onComplete(tween =>
                    {
                        _blockScreen.Background.OnClick += BackgroundOnClick;
                        _claimBtn.OnClick += BackgroundOnClick;
                    }));
            }
        }

        /// <summary>
        /// Both handlers are removed first so a second click cannot close twice. Clearing
        /// LeagueProgressReward stops PvpScreenView from showing this reward again.
        /// </summary>
        private void BackgroundOnClick()
        {
            _claimBtn.OnClick -= BackgroundOnClick;
            _blockScreen.Background.OnClick -= BackgroundOnClick;
            _blockScreen.SetBlock(0f, 0.2f);
            _blockScreen.ChangeColliderSize(false);

            _claimBtn.gameObject.SetActive(false);

            _userReward = null;
            HideCards();
            App.Instance.PvpInfo.LeagueProgressReward = null;
        }
    }
}
