/*
 * Runs a bag-gift reward popup. Show blocks the screen, plays the opening animation and starts a
 * two-second wait. ShowRewards may be called before or after that wait ends, and whichever of the
 * two happens last hands the stored rewards to _chestResult. When the result display finishes,
 * clicks on the background or the claim button close the popup. Closing raises OnClaimButtonClick,
 * hides the result and clears the block. Hide performs the same teardown but skips the closing
 * animation.
 */
using System.Collections;
using Minonix.Client.Gui.Widgets;
using UnityEngine;

namespace Minonix.Client.Gui.Views.ChestReward
{
    public class BagGiftView : MonoBehaviour
    {
        private const string BagStart = "bag_gift_start_02";
        private const string BagClose = "bag_gift_end";

        [SerializeField] private Animator _animator;
        [SerializeField] private GameObject _bagGameObject;
        [SerializeField] private ChestResult _chestResult;
        [SerializeField] private BlockScreen _blockScreen;
        [SerializeField] private tk2dUIItem _claimBtn;

        public System.Action OnClaimButtonClick;
        private BattleReward _rewards;
        /// <summary>
        /// Set only when the two-second wait in StartShow ends, and cleared once rewards are
        /// displayed. Rewards that arrive earlier wait in _rewards until then.
        /// </summary>
        private bool _isCanStartShowRewards;
        private bool _isHide;

        /// <summary>
        /// Closes the popup at once. It mirrors BackgroundOnClick without playing BagClose, and
        /// clears the block with a zero second argument instead of 0.2.
        /// </summary>
        public void Hide()
        {
            if (_claimBtn != null)
            {
                _claimBtn.OnClick -= BackgroundOnClick;
                _claimBtn.gameObject.SetActive(false);
            }

            if (OnClaimButtonClick != null) OnClaimButtonClick();

            _blockScreen.Background.OnClick -= BackgroundOnClick;
            _chestResult.HideResult();
            _blockScreen.SetBlock(0f, 0f);
            _rewards = null;
        }

        internal void Show()
        {
            _blockScreen.SetBlock(0.5f, 0.2f);
            _bagGameObject.SetActive(true);
            _animator.Play(BagStart);
            StartCoroutine(StartShow());
        }

        private IEnumerator StartShow()
        {
            // If ShowRewards has already stored rewards by the end of this wait, they are
            // displayed here. Otherwise the later ShowRewards call displays them.
            yield return new WaitForSeconds(2.0f);
            _isCanStartShowRewards = true;
            if (_rewards != null)
            {
                ShowRewards(_rewards);
            }
        }

        internal void ShowRewards(BattleReward rewards)
        {
            _rewards = rewards;
            // Before the opening wait ends, rewards are only stored. StartShow passes them back in
            // here once the flag is set.
            if (!_isCanStartShowRewards) return;
            _chestResult.Init(rewards, true);
            _chestResult.OnCompleteShowAction += OnCompleteShowBattleResult;
            _chestResult.Show();
            // Clearing the flag means a second ShowRewards call without a new Show only stores the
            // rewards and displays nothing.
            _isCanStartShowRewards = false;
        }

        private void OnCompleteShowBattleResult()
        {
            _chestResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            // Background clicks are wired only after the result display completes, so clicks
            // during the display do not close the popup.
            _blockScreen.Background.OnClick += BackgroundOnClick;
            ShowContinueButton();
        }

        private void BackgroundOnClick()
        {
            if (_claimBtn != null)
            {
                _claimBtn.OnClick -= BackgroundOnClick;
                _claimBtn.gameObject.SetActive(false);
            }

            if (OnClaimButtonClick != null) OnClaimButtonClick();

            _blockScreen.Background.OnClick -= BackgroundOnClick;
            _animator.Play(BagClose);
            _chestResult.HideResult();
            _blockScreen.SetBlock(0f, 0.2f);
            _rewards = null;
        }

        private void ShowContinueButton()
        {
            if (_claimBtn != null)
            {
                _claimBtn.gameObject.SetActive(true);
                // The claim button slides in from 5 units below its position with a BackOut ease.
                // Its click handler is attached only when the tween completes.
                Go.from(_claimBtn.transform, 0.5f,
                    new GoTweenConfig().position(Vector3.down*5f, true).setEaseType(GoEaseType.BackOut)
                        .onComplete(tween => { _claimBtn.OnClick += BackgroundOnClick; }));
            }
        }

        private void OnDisable()
        {
            // Resets the bag and the block whenever the component is disabled, whichever path
            // closed the popup.
            _bagGameObject.SetActive(false);
            _blockScreen.SetBlock(0f, 0f);
        }
    }
}
