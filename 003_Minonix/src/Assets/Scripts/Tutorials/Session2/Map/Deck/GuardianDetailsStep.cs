/*
 * Walks the player through opening one guardian card's details popup and pressing either its
 * evolve or its upgrade button, then records the deck-guardian tutorial group as done. Run
 * highlights the chosen card and waits for the view manager to add the details popup. The popup's
 * appear event then picks a branch from _toEvolve. The evolve branch points at the evolve button
 * at once. The other branch first shows both popup halves and waits for one dialogue frame change
 * before pointing at the upgrade button. Handlers are detached after they fire, so each stage runs
 * once.
 */
using System;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
    using Minonix.Client.Dialogues;
    using Minonix.Client.Gui.Services;
    using Minonix.Client.Gui.Views.Popup;
    using Minonix.Client.Gui.Views.Screens;
    using Minonix.Client.Gui.Views.New.DeckBuilder;
    using UnityEngine;

    public class GuardianDetailsStep : BaseTutorialStep
    {
        [SerializeField] private DeckBuilderScreenView _deckBuilderScreenView;
        [SerializeField] protected GuardiansPoolList _guardiansPoolList;
        /// <summary>
        /// Index into _guardiansPoolList.Items of the highlighted card; every stage indexes Items
        /// directly, so it must be in range when Run is called.
        /// </summary>
        [SerializeField] private int _cardIndex;
        /// <summary>
        /// When true, Run also lifts the card's list item above the tutorial background.
        /// </summary>
        [SerializeField] private bool _moveCardToTop;
        /// <summary>
        /// Chooses the branch in OnAppearViewComplete: the evolve button if true, otherwise the
        /// popup halves and then the upgrade button.
        /// </summary>
        [SerializeField] private bool _toEvolve;

        /// <summary>
        /// The popup button the arrow currently points at: the evolve button, or the upgrade button
        /// once the dialogue frame has changed.
        /// </summary>
        private tk2dUIItem _currentButton;
        private GuardianCardDetailsPopup _guardianCardDetailsPopup;
        private GuardianCardView _card;

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly]
        [Inject]
        public ITutorialProxy TutorialProxy { get; set; }

        public override void Run(Action action = null)
        {
            TutorialBackground.Collider.enabled = true;
            DialoguePlayer.PlayNextFrame();

            _card = _guardiansPoolList.Items[_cardIndex].GuardianCardView;
            // Dragging stays off until OnHideComplete turns it back on.
            _guardiansPoolList.Items[_cardIndex].IsDraggable = false;

            if (_moveCardToTop)
            {
                TutorialBackground.AddObjToTop(new[] { _guardiansPoolList.Items[_cardIndex].transform }, false);
            }

            TutorialBackground.AddArrow(_card.transform.position);
            TutorialBackground.Show(0.4f);

            // AddViewHandler ignores every view except the details popup and stays subscribed
            // until that popup is added.
            ViewManager.OnAddView += AddViewHandler;
        }

        private void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
        {
            if (viewName == "GuardianCardDetailsPopup")
            {
                TutorialBackground.Hide(0.4f, false);
                // Puts the card back at z 0, keeping its x and y.
                _guardiansPoolList.Items[_cardIndex].GuardianCardView.transform.position = new Vector3(_card.transform.position.x, _card.transform.position.y, 0);

                ViewManager.OnAddView -= AddViewHandler;

                // The cast expects the view registered under this name to be a
                // GuardianCardDetailsPopup; the rest of the step uses this reference.
                _guardianCardDetailsPopup = (GuardianCardDetailsPopup)ViewManager.GetView("GuardianCardDetailsPopup");
                // Nothing in this step turns the info button back on.
                _guardianCardDetailsPopup.InfoBtnGameObject.SetActive(false);
                _guardianCardDetailsPopup.OnAppearViewComplete += OnAppearViewComplete;
                // Moves the popup to z -10 and keeps its x and y.
                _guardianCardDetailsPopup.transform.position = new Vector3(_guardianCardDetailsPopup.transform.position.x, _guardianCardDetailsPopup.transform.position.y, -10);
                DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -5f, true);
            }
        }

        private void OnAppearViewComplete()
        {
            _guardianCardDetailsPopup.OnAppearViewComplete -= OnAppearViewComplete;
            // The close button stays hidden until OnBtnClickHandler shows it again.
            _guardianCardDetailsPopup.CloseButton.gameObject.SetActive(false);
            DialoguePlayer.PlayNextFrame();

            if (_toEvolve)
            {
                // Disables the button this branch does not use; OnBtnClickHandler re-enables it
                // after the click.
                _guardianCardDetailsPopup.UpgradeButton.enabled = false;
                _currentButton = _guardianCardDetailsPopup.EvolveButton;
                TutorialBackground.AddArrow(_currentButton.transform.position);
                // Sets the popup's top part to z -17, keeping its x and y, while the evolve button
                // is lifted above the background.
                _guardianCardDetailsPopup.TopPartTransform.transform.position = new Vector3(_guardianCardDetailsPopup.TopPartTransform.transform.position.x, _guardianCardDetailsPopup.TopPartTransform.transform.position.y, -17);
                TutorialBackground.AddObjToTop(new[] { _currentButton.transform }, true);
                TutorialBackground.Show(0.25f);
                _currentButton.OnClick += OnBtnClickHandler;
            }
            else
            {
                // Same as the evolve branch but reversed: the evolve button is off until the
                // upgrade click.
                _guardianCardDetailsPopup.EvolveButton.enabled = false;
                TutorialBackground.AddObjToTopWB(_guardianCardDetailsPopup.TopPartTransform);
                TutorialBackground.AddObjToTopWB(_guardianCardDetailsPopup.BottomPartTransform);
                TutorialBackground.Show(0.25f);
                // Lets the player advance the dialogue; the next frame change moves the highlight
                // on to the upgrade button.
                DialoguePlayer.NextFrameButtonEnabled = true;
                DialoguePlayer.OnFrameChanged += DialoguePlayerOnFrameChanged;
            }
        }

        private void DialoguePlayerOnFrameChanged(int i)
        {
            // Detached first, so later frame changes cannot add more arrows or click
            // subscriptions.
            DialoguePlayer.OnFrameChanged -= DialoguePlayerOnFrameChanged;
            DialoguePlayer.NextFrameButtonEnabled = false;
            _currentButton = _guardianCardDetailsPopup.UpgradeButton;
            TutorialBackground.AddArrow(_currentButton.transform.position);
            TutorialBackground.AddObjToTop(new[] { _currentButton.transform }, true);
            TutorialBackground.Show(0.25f);
            _currentButton.OnClick += OnBtnClickHandler;
        }

        private void OnBtnClickHandler()
        {
            // Runs for whichever button was wired; _toEvolve says which one was disabled, and that
            // one is re-enabled below.
            TutorialBackground.Collider.enabled = true;
            _guardianCardDetailsPopup.UpgradeButton.OnClick -= OnBtnClickHandler;
            _guardianCardDetailsPopup.CloseButton.gameObject.SetActive(true);

            if (_toEvolve)
            {
                _guardianCardDetailsPopup.UpgradeButton.enabled = true;
            }
            else
            {
                _guardianCardDetailsPopup.EvolveButton.enabled = true;
            }

            // The hide has no callback, so CompleteTutorial and OnHideComplete run at once and
            // completion does not wait for the 0.8 s fade.
            TutorialBackground.Hide(0.8f, false);
            CompleteTutorial();
            OnHideComplete();
        }

        /// <summary>
        /// Virtual so a subclass can record progress differently; this version records the
        /// DeckGuardian group and hides the NPC.
        /// </summary>
        protected virtual void CompleteTutorial()
        {
            TutorialProxy.UpdateTutorial(TutorialGroup.DeckGuardian);
            DialoguePlayer.HideNpc();
        }

        private void OnHideComplete()
        {
            // Detaches from both buttons, which covers either branch, then raises completion with
            // true.
            _guardiansPoolList.Items[_cardIndex].IsDraggable = true;
            _guardianCardDetailsPopup.UpgradeButton.OnClick -= OnBtnClickHandler;
            _guardianCardDetailsPopup.EvolveButton.OnClick -= OnBtnClickHandler;
            RaiseCompletedEvent(true);
        }
    }
}
