/*
 * Battle tutorial step that makes the player play a specific guardian card from hand onto a chosen
 * cell. Init finds the first left-player hand card that is a unit card with the configured base
 * id, raises it in z, and shows an arrow and a pointer. If no such charged card exists, the
 * background hides and OnHide completes the step. Dragging the card hides the hints, deselecting
 * it shows them again, and resolving it lifts the target left-side cell above the background.
 * Selecting a non-negative cell hides the background, and OnHide clears the tutorial input flag
 * and raises completion.
 */
namespace Assets.Scripts.Tutorials.Session3.Battle.Steps
{
    using System;
    using Minonix.Client.Dialogues;
    using Minonix.Client.Battle;
    using Minonix.Client.Core;
    using Minonix.Utils.Logger;
    using UnityEngine;

    public class UseGuardianCardStep : BaseTutorialStep
    {
        [SerializeField]
        private BattleField _battleField;

        [SerializeField]
        private Minonix.Client.Battle.StoneBoard.StoneBoardView _sphereFieldClassic;

        [SerializeField]
        private Transform _centerPositionTransform;

        [SerializeField]
        private int _target;

        [SerializeField]
        private bool _withDialog;

        [SerializeField]
        private bool _withHelpDialog;

        [SerializeField]
        private bool _hideHelpDialogAfterCardUsage;

        [SerializeField]
        private int _guardianBaseId;

        private UnitCard _unitCard;

        private Minonix.Client.Battle.BattleGame _battleGame;

        /// <summary>
        /// Index of the found card in the hand, counted by one for each card before it; used to
        /// place the pointer on the matching charge sphere.
        /// </summary>
        private int _position;

        private Vector3 _arrowPosition;

        private Vector3 _pointerPosition;

        public override void Run(Action action = null)
        {
            this._battleGame = Minonix.Client.Battle.BattleGame.Instance;

            if (this._withDialog)
            {
                DialoguePlayer.PlayNextFrame();
                // The window shift offsets the battle shift: with BattleShift.y = 1 it is -2.5.
                DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -1.5f - App.Instance.BattleShift.y, false);
            }

            this.TutorialBackground.Collider.enabled = true;

            this.Init();

            // Set once Init has run, whichever path Init took; OnHide clears it again.
            this._battleGame.StoneBoardManualInputController.TutorialStepNow = true;
        }

        private void Init()
        {
            if (this._withDialog)
            {
                DialoguePlayer.ShowNpc();
                DialoguePlayer.SetDialogColliderEnabled = true;
            }

            var player = this._battleGame.BattleField.GetSideModel(Minonix.Client.Battle.Type.BattleFieldSide.Left).Player;
            foreach (var t in player.HandCards)
            {
                if (t is UnitCard &&
                    (t as UnitCard).GameCard.Unit.BaseId == this._guardianBaseId)
                {
                    this._unitCard = t as UnitCard;
                    break;
                }

                // Counts only cards before the match; if none matches, it ends equal to the hand
                // size.
                ++this._position;
            }

            // A missing or uncharged card skips the interaction: after the 1.4 s hide, OnHide
            // raises completion with true.
            if (this._unitCard == null || !this._unitCard.IsCharged)
            {
                LogService.Log(this, Minonix.Core.Logger.LogType.Tutorial, "Unit is null or not charged. Base Id = " + this._guardianBaseId);
                this.TutorialBackground.Hide(1.4f, true, this.OnHide);
                return;
            }

            // The card is first snapped back to its origin, then both its origin and its position
            // get z -30, so a return to origin keeps that depth.
            this._unitCard.Transform.localPosition = this._unitCard.OriginPosition;
            this._unitCard.OriginPosition = new Vector3(this._unitCard.OriginPosition.x, this._unitCard.OriginPosition.y, -30f);
            this._unitCard.Transform.localPosition = new Vector3(this._unitCard.OriginPosition.x, this._unitCard.OriginPosition.y, -30f);

            this._unitCard.SetChargedAnimation();

            // Arrow start and pointer position are saved so OnDiselectEvent can redraw the same
            // hints.
            this._arrowPosition = this._unitCard.Transform.position;
            this.TutorialBackground.AddArrow(this._arrowPosition, this._centerPositionTransform.position, new Vector2(0, 1));
            this._pointerPosition = player.ChargeSpherePanel.GetSpherePos(this._position);
            this.TutorialBackground.AddPointer(this._pointerPosition, 250, new Vector3(1, -1, 1));
            this.TutorialBackground.Show(0.3f);
            this.TutorialBackground.PlayPointer();

            this._unitCard.StartMoveEvent += this.StartMoveEvent;
            this._unitCard.ResolveCardEvent += this.ResolveCardEvent;

            this._unitCard.DiselectCardEvent += this.OnDiselectEvent;

            // The player's stone board is switched off while the card is pending.
            player.ActiveStoneBoard(false);
        }

        private void OnDiselectEvent ()
        {
            this.TutorialBackground.AddArrow(this._arrowPosition, this._centerPositionTransform.position, new Vector2(0, 1));
            this.TutorialBackground.AddPointer(this._pointerPosition, 250, new Vector3(1, -1, 1));
            this.TutorialBackground.Show(0.3f);
            this.TutorialBackground.PlayPointer ();
        }

        private void StartMoveEvent(BaseCard card)
        {
            this.TutorialBackground.Collider.enabled = true;
            if (this._withDialog)
            {
                DialoguePlayer.SetDialogColliderEnabled = false;
            }

            // The hints go away while the card is dragged; OnDiselectEvent redraws them if the
            // card is deselected.
            this.TutorialBackground.DeactivatePointer();
            this.TutorialBackground.Hide(0.2f, true);
        }

        private void ResolveCardEvent(BaseCard card)
        {
            // The card handlers are removed here, so later drags of this card no longer change the
            // step; cell selection now drives it.
            this._unitCard.StartMoveEvent -= this.StartMoveEvent;
            this._unitCard.ResolveCardEvent -= this.ResolveCardEvent;
            this._unitCard.DiselectCardEvent -= this.OnDiselectEvent;
            this._battleGame.BattleField.CellSelected += this.BattleFieldOnCellSelected;

            if (this._withDialog)
            {
                if (this._withHelpDialog)
                {
                    // With a help dialog the window moves to the top and OnDialogMove plays the
                    // next dialogue once the move ends; without one the NPC is hidden.
                    DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Top, 0, true, OnDialogMove);
                }
                else
                {
                    DialoguePlayer.HideNpc(true, true);
                }
            }

            this.TutorialBackground.Hide(0.2f, true);
            // Only the configured target cell of the left side is lifted above the background.
            this.TutorialBackground.AddObjToTop(new[] { this._battleField.GetSideModel(Minonix.Client.Battle.Type.BattleFieldSide.Left).Cells[this._target].transform }, false);
            this.TutorialBackground.Show(0.3f);
        }

        private void BattleFieldOnCellSelected(int index)
        {
            // Negative indexes are ignored and the handler stays subscribed, so the step keeps
            // waiting.
            if (index < 0)
            {
                return;
            }

            if (this._withHelpDialog)
            {
                // The NPC is hidden here only when both help-dialog flags are set.
                if (this._hideHelpDialogAfterCardUsage)
                {
                    DialoguePlayer.HideNpc(true, true);
                }
            }

            this._battleGame.BattleField.CellSelected -= this.BattleFieldOnCellSelected;
            this.TutorialBackground.Hide(1.4f, true, this.OnHide);
        }

        private void OnDialogMove()
        {
            DialoguePlayer.PlayNextFrame();
        }

        private void OnHide()
        {
            // Ends the tutorial input mode that Run turned on, then raises completion.
            this.TutorialBackground.Collider.enabled = false;
            this._battleGame.StoneBoardManualInputController.TutorialStepNow = false;
            this.RaiseCompletedEvent(true);
        }
    }
}
