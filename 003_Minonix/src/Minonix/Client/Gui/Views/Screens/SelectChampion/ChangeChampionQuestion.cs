/*
 * Confirmation overlay for a paid champion change. Show raises a blocking screen, pulls the top
 * list forward and slides the buttons in. The change and cancel buttons only get their click
 * handlers once that slide ends. Each handler removes itself before dispatching its signal, so
 * each signal fires at most once per showing. Hide undoes all of this, and it does nothing if the
 * overlay is not shown.
 */
using Minonix.Client.Gui.Widgets;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.SelectChampion
{
    public class ChangeChampionQuestion : MonoBehaviour
    {
        [SerializeField] private BlockScreen _blockScreen;
        [SerializeField] private Transform _topListTransform;
        [SerializeField] private Transform _btnsTransform;

        [SerializeField] private Text _changeCost;
        [SerializeField] private tk2dUIItem _cancelBtn;
        [SerializeField] private tk2dUIItem _changeBtn;

        internal Signal OnChangeSignal = new Signal();
        internal Signal OnCancelSignal = new Signal();

        /// <summary>
        /// Position of the top list before Show moved it. Hide puts the list back there.
        /// </summary>
        private Vector3 _startPosition;

        private bool _isShow;

        public void InitChangeCost(int cost)
        {
            _changeCost.text = cost.ToString();
        }

        public void Show()
        {
            _isShow = true;
            _startPosition = _topListTransform.position;
            gameObject.SetActive(true);

            _blockScreen.Collider.enabled = true;
            _blockScreen.ChangeColliderSize(true);

            // Moves the top list to z -10 while keeping its x and y. Hide restores the saved
            // position.
            _topListTransform.position = new Vector3(_startPosition.x, _startPosition.y, -10f);

            _blockScreen.SetBlock(0.65f, 0.2f);

            ShowButtons();
        }

        /// <summary>
        /// The _isShow guard lets callers call Hide on success, fail and cancel paths without first
        /// checking whether the question was ever shown.
        /// </summary>
        public void Hide()
        {
            if (!_isShow)
                return;

            _changeBtn.OnClick -= ContinueButtonClickHandler;
            _cancelBtn.OnClick -= CancelButtonClickHandler;

            _blockScreen.Collider.enabled = false;
            _blockScreen.ChangeColliderSize(false);
            _blockScreen.SetBlock(0f, 0.2f);

            _topListTransform.position = _startPosition;
            gameObject.SetActive(false);

            _isShow = false;
        }

        private void ShowButtons()
        {
            // Slides the buttons up from 5 units below their place. Clicks made during the slide
            // are ignored because the handlers are only attached in onComplete.
            Go.from(_btnsTransform, 0.5f, new GoTweenConfig()
                .position(Vector3.down * 5f, true)
                .setEaseType(GoEaseType.BackOut)
                .onComplete((AbstractGoTween tween) =>
                {
                    _changeBtn.OnClick += ContinueButtonClickHandler;
                    _cancelBtn.OnClick += CancelButtonClickHandler;
                }));
        }

        private void ContinueButtonClickHandler()
        {
            _changeBtn.OnClick -= ContinueButtonClickHandler;
            OnChangeSignal.Dispatch();
        }

        private void CancelButtonClickHandler()
        {
            _cancelBtn.OnClick -= CancelButtonClickHandler;
            OnCancelSignal.Dispatch();
        }
    }
}
