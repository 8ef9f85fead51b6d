/*
 * Battle tutorial step that makes the player cast a specific spell card from hand on one enemy
 * unit. Init finds the first left-player hand card that is a spell with the configured base id,
 * raises its z, and shows an arrow and a pointer. A missing or uncharged card sends the step
 * straight to OnUseSpell. Dragging hides the hints and deselecting restores them. When the card
 * resolves, the arrow moves to the top of the chosen right-side unit and the other units lose
 * their highlight. The first non-null unit selection ends the step through OnUseSpell, which
 * removes the battle-game handlers, clears the tutorial input flag and raises completion.
 */
namespace Assets.Scripts.Tutorials.Session3.Battle.Steps
{
    using System;
    using Minonix.Client.Battle;
    using Minonix.Client.Battle.Players;
    using Minonix.Client.Battle.StoneBoard;
    using Minonix.Client.Battle.Type;
    using Minonix.Client.Battle.Unit;
    using Minonix.Client.Dialogues;
    using Minonix.Client.Core;
    using Minonix.Utils.Logger;
    using UnityEngine;

    public class UseSpellCardStep : BaseTutorialStep
    {
        [SerializeField]
        private PlayerContainer PlayerContainer;

        [SerializeField]
        private BattleField _battleField;

        [SerializeField]
        private StoneBoardController _sphereFieldClassic;

        [SerializeField]
        private Transform _centerPositionTransform;

        [SerializeField]
        private int _targetIndex;

        [SerializeField]
        private bool _withDialog;

        [SerializeField]
        private int _spellBaseId;

        private SpellCard _spellCard;

        private Transform _spellCardTransform;

        private Vector3 _cardStartPosition;

        private BattleGame _battleGame;

        private Vector3 _arrowPosition;

        private Vector3 _pointerPosition;

        public override void Run(Action action = null)
        {
            this._battleGame = BattleGame.Instance;

            if (this._withDialog)
            {
                DialoguePlayer.PlayNextFrame();
                DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -1.5f - App.Instance.BattleShift.y, false);
                DialoguePlayer.BackgroundEnabled = false;
            }

            this.TutorialBackground.Collider.enabled = true;

            this.Init ();

            this._battleGame.StateChanged += this.BattleStateChangedHandler;
            this._battleGame.View.StoneBoardView.EnabledChanged += this.StoneBoardViewEnabledChangedHandler;

            // The flag is set after the handlers are added; OnUseSpell clears it and removes both
            // handlers.
            this._battleGame.StoneBoardManualInputController.TutorialStepNow = true;
        }

        private void BattleStateChangedHandler(BattleState battleState)
        {
        }

        private void StoneBoardViewEnabledChangedHandler(bool enabled)
        {
        }

        /// <summary>
        /// One-shot handler: it removes itself from OnAddCard before running Init again.
        /// </summary>
        private void PlayerContainerOnAddCard()
        {
            this.PlayerContainer.OnAddCard -= this.PlayerContainerOnAddCard;
            this.Init();
        }

        private void Init()
        {
            if (this._withDialog)
            {
                DialoguePlayer.ShowNpc();
                DialoguePlayer.SetDialogColliderEnabled = true;
            }

            // Index of the spell in hand: it counts the cards before the match, or the whole hand
            // if none matches.
            var spellCardInHandPosition = 0;
            var player = this._battleGame.BattleField.GetSideModel(BattleFieldSide.Left).Player;
            foreach (var t in player.HandCards)
            {
                if (t is SpellCard &&
                    (t as SpellCard).GameCard.Spell.BaseId == this._spellBaseId)
                {
                    this._spellCard = t as SpellCard;
                    break;
                }

                ++spellCardInHandPosition;
            }

            // OnUseSpell is the hide callback, so a missing or uncharged card still completes the
            // step with true.
            if (this._spellCard == null || !this._spellCard.IsCharged)
            {
                LogService.Log(this, Minonix.Core.Logger.LogType.Tutorial, "Spell is null or not charged. Base Id = " + this._spellBaseId);
                this.TutorialBackground.Hide(1.4f, true, this.OnUseSpell);
                return;
            }

            // Snaps the card to its origin, then gives both origin and position z -30, so a return
            // to origin keeps that depth.
            this._spellCard.Transform.localPosition = this._spellCard.OriginPosition;
            this._spellCard.OriginPosition = new Vector3(this._spellCard.OriginPosition.x, this._spellCard.OriginPosition.y, -30f);
            this._spellCard.Transform.localPosition = new Vector3(this._spellCard.OriginPosition.x, this._spellCard.OriginPosition.y, -30f);

            this._spellCard.SetChargedAnimation();

            this._arrowPosition = this._spellCard.Transform.position;
            this.TutorialBackground.AddArrow(this._arrowPosition, this._centerPositionTransform.position, new Vector2(0, 1));
            // The pointer goes to the charge sphere with the same index as the card, read from the
            // inspector PlayerContainer rather than from the battle-side player.
            this._pointerPosition = this.PlayerContainer.ChargeSpherePanel.GetSpherePos(spellCardInHandPosition);
            this.TutorialBackground.AddPointer(this._pointerPosition, 250, new Vector3(1, -1, 1));
            this.TutorialBackground.Show(0.3f);
            this.TutorialBackground.PlayPointer();

            this._spellCard.ResolveCardEvent += this.SpellCardEventResolve;
            this._spellCard.StartMoveEvent += this.SpellCardStartMoveEvent;

            this._spellCard.DiselectCardEvent += this.OnDiselectEvent;
            // The stone board of the card's own player is switched off while the spell is pending.
            this._spellCard.Player.ActiveStoneBoard(false);
        }

        private void OnDiselectEvent ()
        {
            this.TutorialBackground.AddArrow(this._arrowPosition, this._centerPositionTransform.position, new Vector2(0, 1));
            this.TutorialBackground.AddPointer(this._pointerPosition, 250, new Vector3(1, -1, 1));
            this.TutorialBackground.Show(0.3f);
            this.TutorialBackground.PlayPointer ();
        }

        private void SpellCardStartMoveEvent(BaseCard card)
        {
            if (this._withDialog)
            {
                DialoguePlayer.SetDialogColliderEnabled = false;
                DialoguePlayer.HideNpc(true, true);
            }

            this.TutorialBackground.Collider.enabled = true;

            // The hints are removed during the drag; OnDiselectEvent redraws them from the saved
            // positions.
            this.TutorialBackground.DeactivatePointer();
            this.TutorialBackground.Hide(0.1f, true);
        }

        private void SpellCardEventResolve(BaseCard card)
        {
            this._spellCard.ResolveCardEvent -= this.SpellCardEventResolve;
            this._spellCard.StartMoveEvent -= this.SpellCardStartMoveEvent;
            this._spellCard.DiselectCardEvent -= this.OnDiselectEvent;

            // Card handlers are removed above, so this subscription is made once per resolved card
            // and unit selection now drives the step.
            this._battleGame.BattleField.UnitSelected += this.BattleFieldOnUnitSelected;
            // Hides with zero duration so the card hints are cleared before the unit arrow is
            // added.
            this.TutorialBackground.Hide(0f, true);

            if (this._withDialog)
            {
                DialoguePlayer.HideNpc(true, true);
            }

            // The target is read by _targetIndex from the right side of the inspector BattleField.
            var units = this._battleField.GetSideModel(BattleFieldSide.Right).Units;
            var unit = units[this._targetIndex];
            var collider = unit.View.Collider;
            // The arrow goes half the collider height above the unit: for a collider 2 units tall
            // at y = 1, the arrow is at y = 2.
            var offsetToUp = collider.bounds.size.y / 2;
            var unitPosition = unit.Transform.position;
            var arrowPosition = new Vector3(unitPosition.x, unitPosition.y + offsetToUp, unitPosition.z);

            this.TutorialBackground.AddArrow(arrowPosition, Vector3.zero, Vector2.zero);
            // The spell card is moved 2 units lower in world z.
            this._spellCard.Transform.position = new Vector3(this._spellCard.Transform.position.x, this._spellCard.Transform.position.y, this._spellCard.Transform.position.z - 2f);
            this.TutorialBackground.AddObjToTop(new[] { unit.Transform }, false);

            // Null slots and the target are skipped; every other right-side unit has its highlight
            // turned off.
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == null || i == this._targetIndex)
                {
                    continue;
                }

                units[i].View.IsHighlighted = false;
            }

            this.TutorialBackground.Show(0.3f);
        }

        private void BattleFieldOnUnitSelected(UnitController unit)
        {
            // A null selection is ignored and the handler stays subscribed, so the step keeps
            // waiting.
            if (unit != null)
            {
                this._battleGame.BattleField.UnitSelected -= this.BattleFieldOnUnitSelected;
                this.TutorialBackground.Hide(1.4f, true, this.OnUseSpell);
            }
        }

        private void OnUseSpell()
        {
            this.TutorialBackground.Collider.enabled = false;
            this._battleGame.StoneBoardManualInputController.TutorialStepNow = false;
            this._battleGame.StateChanged -= this.BattleStateChangedHandler;
            this._battleGame.View.StoneBoardView.EnabledChanged -= this.StoneBoardViewEnabledChangedHandler;
            this.TutorialBackground.Hide(0.2f, true);
            this.RaiseCompletedEvent(true);
        }
    }
}
