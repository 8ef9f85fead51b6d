/*
 * Slides the reward row into view and then presents the rewards one at a time. Init fills the list
 * and picks the row's target x from the item count. OnEnable places the row 12 units left of that
 * target and subscribes to item clicks. Show tweens the row in and starts ShowNext at 0. Each
 * click either moves on (dust rewards) or opens a detail popup, and closing that popup moves on.
 * If OnShowReward is set, it takes over every step; otherwise OnCompleteShowAction fires after the
 * last item.
 */
namespace Minonix.Client.Battle.Popups
{
    using Minonix.Client.Gui.Services;
    using Minonix.Client.Gui.Views.New;
    using Minonix.Client.Gui.Views.Popup.PopupVO;
    using System;
    using System.Collections;
    using UnityEngine;

    public class BattleResult: MonoBehaviour
    {
        [SerializeField]
        private float _moveTime = 0.8f;

        [SerializeField]
        private BattleRewardList _battleRewardList;

        [SerializeField]
        private Transform _viewTransform;

        private SpellCardDetailsPopup _spellCardDetailsPopup;
        private GuardianCardDetailsPopup _guardianCardDetailsPopup;

        private Vector3 _viewPosition;
        private int _currentIndex;

        public System.Action<int> OnShowReward;

        /// <summary>
		/// Будет вызван по окончании отображения наград.
		/// </summary>
        public System.Action OnCompleteShowAction;

        private void Awake()
        {
            // Keeps the scene position as the target. Init overwrites only x, and OnEnable offsets
            // from it.
            _viewPosition = this._viewTransform.localPosition;
        }

        public void Init(BattleReward battleReward)
        {
            this._battleRewardList.Init(battleReward);

            // One to three items shift the row left by 1.6 per item; other counts keep the x
            // stored in Awake.
            switch (this._battleRewardList.Items.Length)
            {
                case 1:
                    this._viewPosition.x = -1.6f;
                    break;
                case 2:
                    this._viewPosition.x = -3.2f;
                    break;
                case 3:
                    this._viewPosition.x = -4.8f;
                    break;
            }
        }

        public void Show()
        {
            // With no rewards the completion callback fires at once and nothing animates.
            if (0 == this._battleRewardList.Items.Length)
            {
                if (this.OnCompleteShowAction != null)
                {
                    this.OnCompleteShowAction.Invoke();
                }

                return;
            }

            StartCoroutine(this.StartShow());
        }

        private IEnumerator StartShow()
        {
            Go.to(this._viewTransform, this._moveTime, new GoTweenConfig().localPosition(this._viewPosition).setEaseType(GoEaseType.BackInOut));

            // Waits for the tween's duration, so the first reward appears only after the row has
            // arrived.
            yield return new WaitForSeconds(this._moveTime);

            this.ShowNext(0);
        }

        private void ShowNext(int positionIndex)
        {
            // When OnShowReward is set, the index goes only to it and no item is shown here.
            if (this.OnShowReward != null)
            {
                this.OnShowReward(positionIndex);
                return;
            }

            if (positionIndex < this._battleRewardList.Items.Length)
            {
                this._battleRewardList.Items[positionIndex].Show();

                return;
            }

            if (this.OnCompleteShowAction != null)
            {
                this.OnCompleteShowAction();
            }
        }

        private void BattleRewardElementAnimationComplete(CardRewardElement cardRewardElement)
        {
            // Dust rewards advance immediately; card rewards wait until their detail popup closes.
            if (cardRewardElement.IsCardForDust)
            {
                this.ShowNext(cardRewardElement.CurrentIndex + 1);
            }
            else
			{
				this.ShowCardDetails(cardRewardElement.CurrentIndex);
			}
        }

        private void ShowCardDetails(int positionIndex)
        {
            this._currentIndex = positionIndex;
            // Subscribed before AddView, so the handler receives the popup this call opens. The
            // handler unsubscribes on its first call.
            ViewManager.Instance.OnAddView += this.AddViewHandler;

            // Guardian details take priority when a reward has both a unit and a spell.
            if (this._battleRewardList.Items[positionIndex].GameUnit != null)
            {
                ViewManager.Instance.AddView("GuardianCardDetailsPopup", new GuardianDetailsVO
                {
                    GameUnit = this._battleRewardList.Items[positionIndex].GameUnit,
                    Atk = this._battleRewardList.Items[positionIndex].GameUnit.User.Atk,
                    Hp = this._battleRewardList.Items[positionIndex].GameUnit.User.Hp
                });
            }
            else if (this._battleRewardList.Items[positionIndex].GameSpell != null)
            {
                ViewManager.Instance.AddView("SpellCardDetailsPopup", new SpellDetailsVO
                {
                    GameSpell = this._battleRewardList.Items[positionIndex].GameSpell
                });
            }
        }

        private void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
		{
			ViewManager.Instance.OnAddView -= this.AddViewHandler;

			if (viewName == "SpellCardDetailsPopup")
			{
				// Keeps the popup so OnDetailsHide can detach from it later.
				this._spellCardDetailsPopup = (SpellCardDetailsPopup)ViewManager.Instance.GetView("SpellCardDetailsPopup");
				this._spellCardDetailsPopup.OnHideViewComplete += this.OnDetailsHide;
			}
			else if (viewName == "GuardianCardDetailsPopup")
			{
				this._guardianCardDetailsPopup = (GuardianCardDetailsPopup)ViewManager.Instance.GetView("GuardianCardDetailsPopup");
				this._guardianCardDetailsPopup.OnHideViewComplete += this.OnDetailsHide;
			}
		}

		private void OnDetailsHide()
		{
			// Detaches from whichever popups were captured, then continues with the reward after
			// the one whose details were shown.
			if (this._spellCardDetailsPopup != null)
			{
				this._spellCardDetailsPopup.OnHideViewComplete -= this.OnDetailsHide;
			}

			if (this._guardianCardDetailsPopup != null)
			{
				this._guardianCardDetailsPopup.OnHideViewComplete -= this.OnDetailsHide;
			}

			this.ShowNext(this._currentIndex + 1);
		}

        public void ContinueShowRewards()
        {
            // Resumes from the second reward.
            this.ShowNext(1);
        }

        public void ContinueShowRewards(int step)
        {
            // Runs the given tutorial step on the first reward.
            _battleRewardList.Items[0].ShowTutorial(step);
        }

        private void OnEnable()
        {
            // Starts the row 12 units left of its target so StartShow slides it in.
            this._viewTransform.localPosition = new Vector3(this._viewPosition.x - 12f, this._viewPosition.y, this._viewPosition.z);
            this._battleRewardList.ItemClicked += BattleRewardElementAnimationComplete;
        }

        private void OnDisable()
        {
            this._battleRewardList.ItemClicked -= BattleRewardElementAnimationComplete;
        }
    }
}
