/*
 * Opens the guardian card details popup on a tutorial unit prepared for evolving, and finishes
 * when that popup hides. Run shows a dialogue and hooks the view manager. It then removes any
 * owned unit with the tutorial evolve base id, creates the evolve unit, seeds its upgrade info and
 * opens the popup. When the popup is added, the step moves it in depth and repositions the
 * dialogue window. It turns the background collider off once the popup has appeared, turns it back
 * on when the popup hides, and then raises completion.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tutorials.EvolveUnit;
using Motor.Shared;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Motor.Protocol.Messages;
using UnityEngine;
using DialoguePlayer = Minonix.Client.Dialogues.DialoguePlayer;

namespace Assets.Scripts.Tutorials.EvolveUnit
{
    public class ShowUnitStep : BaseTutorialStep
    {
        /// <summary>
        /// Resources path of the dialogue loaded in ShowDialog; Resources.Load returns null if no
        /// Dialogue asset exists at this path.
        /// </summary>
        [SerializeField] private string _dialoguePath = "Dialogues/10_01";
        [SerializeField] private DialoguePlayer.WindowNpcPosition _windowNpcPosition;
        [SerializeField] private float _windowNpcShift;
        [Inject] public IViewManager ViewManager { get; set; }
        [Inject] public ISettings Settings { get; set; }
        [Inject] public IApp App { get; set; }

        private GuardianCardDetailsPopup _guardianCardDetailsPopup;

        public override void Run(Action action = null)
        {
            ShowDialog();
            // Subscribed before AddView below so that the handler sees this popup being added.
            ViewManager.OnAddView += ViewManagerOnAddView;
            CheckOnSameUnit();
            App.GameFactory.CreateGameUnitForEvolve();
            // Upgrade info is keyed by the id of the unit that CreateGameUnitForEvolve just made,
            // so this call must follow it.
            App.UserInfo.UnitEvolveData.Add(App.UserInfo.UnitForEvolve.Id, new GetUnitUpgradeInfoSuccess
            {
                Coins = 100, 
                Unit = Settings.TutorialSettings.EvolveUnit
            });
            ViewManager.AddView("GuardianCardDetailsPopup", new GuardianDetailsData
            {
                GameUnit = App.UserInfo.UnitForEvolve,
                IsCanUpgradeEvolve = false,
                SaveFlagNew = true
            });
        }

        private void ShowDialog()
        {
            var dialog = Resources.Load<Dialogue>(_dialoguePath);
            DialoguePlayer.SetWindowModePosition(_windowNpcPosition, _windowNpcShift);
            DialoguePlayer.Play(dialog);
            DialoguePlayer.BackgroundEnabled = false;
            DialoguePlayer.NextFrameButtonEnabled = false;
        }

        private void ViewManagerOnAddView(string viewName, IValueObject vo, ViewLayer layer)
        {
            if (viewName == "GuardianCardDetailsPopup")
            {
                // Unsubscribes on the first matching view, so any later GuardianCardDetailsPopup
                // additions are not handled by this step.
                ViewManager.OnAddView -= ViewManagerOnAddView;
                _guardianCardDetailsPopup = (GuardianCardDetailsPopup)ViewManager.GetView("GuardianCardDetailsPopup");
                // Only depth changes: x and y are kept and z becomes -10.
                _guardianCardDetailsPopup.transform.position = new Vector3(_guardianCardDetailsPopup.transform.position.x, 
                    _guardianCardDetailsPopup.transform.position.y, -10f);
                _guardianCardDetailsPopup.OnAppearViewComplete += PopupOnAppearViewComplete;
                _guardianCardDetailsPopup.OnHideViewComplete += GuardianCardDetailsPopupOnHideViewComplete;
                // While the popup is open, the dialogue window sits at the bottom with a -5 shift.
                DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -5f);
            }
        }

        private void PopupOnAppearViewComplete()
        {
            _guardianCardDetailsPopup.OnAppearViewComplete -= PopupOnAppearViewComplete;
            // The collider is switched off only after the appear animation ends, so the background
            // still takes input while the popup animates in.
            TutorialBackground.Collider.enabled = false;
        }

        private void GuardianCardDetailsPopupOnHideViewComplete(AbstractView abstractView)
        {
            _guardianCardDetailsPopup.OnHideViewComplete -= GuardianCardDetailsPopupOnHideViewComplete;
            TutorialBackground.Collider.enabled = true;
            // The collider is restored before completion so the next step starts with it enabled.
            RaiseCompletedEvent();
        }

        private void CheckOnSameUnit()
        {
            // A freshly constructed ObjectId serves as the "no match" marker compared against
            // below.
            ObjectId id = new ObjectId();

            foreach (KeyValuePair<ObjectId, GameUnit> gameUnit in App.UserInfo.Units)
            {
                if (gameUnit.Value.BaseId == Settings.TutorialSettings.EvolveUnit.BaseId)
                {
                    // If several units match, each match overwrites id, so only the last one
                    // iterated is removed.
                    id = gameUnit.Value.Id;
                }
            }

            if (id != new ObjectId())
            {
                App.UserInfo.Units.Remove(id);
            }
        }
    }
}
