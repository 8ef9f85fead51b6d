/*
 * Turns battle-engine callbacks into a smaller set of battle-log events, each tagged with a
 * battlefield side. Init subscribes to the card manager, the stone board view, both players' mana
 * pools and the effect manager; OnDestroy undoes this and then raises Destroying. Unit cards,
 * swaps and mana changes are forwarded at once. Spell and skill results are gathered across
 * several callbacks. Card resolving, or the start of a skill's effect event, resets a target set
 * and a check flag. Each OnEffectCreated adds selected targets or clears the flag. The end of the
 * effect event raises SpellCardResolved or SkillResolved and resets the state.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.Game;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using UnityEngine;
using Motor.Model;

namespace Minonix.Client.Battle.BattleLog
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>
		/// As raised from OnEffectCreated, at most one of createdGuardian and createdSpell is
		/// non-null; both are null when the effect type creates neither kind.
		/// </summary>
		public delegate void CardCreatedBySkillEventHandler(
			BattleFieldSide side, 
			IUnitModel skillHolder, 
			Skill actingSkill,
			GameUnit createdGuardian,
			GameSpell createdSpell);

		private BattleGame _battleGame;
		private BattleGameModel _battleGameModel;

		/// <summary>
		/// The card between CardResolvingEvent and CardResolvedEvent; the spell handlers read its
		/// player side and spell from here.
		/// </summary>
		private BaseCard _card;
		/// <summary>
		/// Model of the effect holder, captured when a skill's effect event starts and cleared when
		/// it finishes.
		/// </summary>
		private IUnitModel _skillHolder;
       
        /// <summary>
        /// Sets, so a unit picked by several effect instances of one event appears only once in the
        /// reported list.
        /// </summary>
        private HashSet<IUnitModel> _skillTargets;
	    private HashSet<IUnitModel> _spellTargets;
	    /// <summary>
	    /// While a flag is true, its resolution event is raised only if at least one target was
	    /// collected. A non-unit effect instance clears it, so the event is raised even with no
	    /// targets.
	    /// </summary>
	    private bool _checkTargetSkill = false, _checkTargetSpell = false;
    
		public event Action<BattleFieldSide, UnitCard> UnitCardResolved;
		public event Action<BattleFieldSide, SpellCard, List<IUnitModel>> SpellCardResolved;
		public event Action<BattleFieldSide, IUnitModel, Skill, List<IUnitModel>> SkillResolved;
		public event Action<BattleFieldSide, GameSpell, GameUnit, GameSpell> CardCreatedBySpell;
		public event CardCreatedBySkillEventHandler CardCreatedBySkill;
		public event Action<BattleFieldSide> SwapStarted;
		public event Action<BattleFieldSide, KeyValuePair<ColorType, int>[]> ManaChanged;
		public event Action Destroying;

		/// <summary>
		/// Reads _battleGame, so it needs Init to have run.
		/// </summary>
		private IPlayerController CurrentPlayer
		{
			get { return _battleGame.CurrentPlayer; }
		}

        /// <summary>
        /// Each call adds another subscription to every source, so calling it twice would make each
        /// handler run twice per event.
        /// </summary>
        public void Init(BattleGame battleGame, BattleGameModel battleGameModel)
		{
			_battleGame = battleGame;
			_battleGameModel = battleGameModel;

            _battleGame.CardManager.CardResolvingEvent += OnCardResolving;
            _battleGame.CardManager.CardResolvedEvent += OnCardResolved;
            _battleGame.StoneBoardController.View.SwapStarted += OnSwapStarted;

            _battleGameModel.LeftPlayer.ManaPool.FilledFromBuffer += LeftPlayerManaAdded;
			_battleGameModel.RightPlayer.ManaPool.FilledFromBuffer += RightPlayerManaAdded;

            _battleGame.CardManager.EffectManager.EventProcessingStarted += OnEffectEventProcessingStarted;
            _battleGame.CardManager.EffectManager.EffectCreated += OnEffectCreated;
            _battleGame.CardManager.EffectManager.EventProcessingFinished += OnEffectEventProcessingFinished;
        }

		[UsedImplicitly]
		private void Awake()
		{
            // The handlers clear and fill these sets, so Awake must have run before any subscribed
            // event arrives.
            _skillTargets = new HashSet<IUnitModel>();
            _spellTargets = new HashSet<IUnitModel>();
		}

		[UsedImplicitly]
		private void OnDestroy()
		{
			// Both fields are null if Init was never called, so each unsubscribe block is guarded
			// separately.
			if (_battleGame != null)
            {
                _battleGame.CardManager.CardResolvingEvent -= OnCardResolving;
				_battleGame.CardManager.CardResolvedEvent -= OnCardResolved;
                _battleGame.StoneBoardController.View.SwapStarted -= OnSwapStarted;

				_battleGame.CardManager.EffectManager.EventProcessingStarted -= OnEffectEventProcessingStarted;
				_battleGame.CardManager.EffectManager.EffectCreated -= OnEffectCreated;
                _battleGame.CardManager.EffectManager.EventProcessingFinished -= OnEffectEventProcessingFinished;
            }

			if (_battleGameModel != null)
			{
				_battleGameModel.LeftPlayer.ManaPool.FilledFromBuffer -= LeftPlayerManaAdded;
				_battleGameModel.RightPlayer.ManaPool.FilledFromBuffer -= RightPlayerManaAdded;
			}

			// Raised after all unsubscribes, so listeners receive no further events once
			// Destroying fires.
			if (Destroying != null)
				Destroying();
		}

		private void OnCardResolving(BaseCard card)
		{
			_card = card;
            // Spell target collection starts fresh for each card. Checking is on by default and is
            // switched off only by a non-unit effect instance.
            _spellTargets.Clear();
		    _checkTargetSpell = true;
        }

		private void OnCardResolved(BaseCard card)
		{
			// Cleared before the IsResolved check, so an unresolved card does not stay referenced
			// either.
			_card = null;

			if (!card.IsResolved)
				return;

            // Only unit cards are reported here; spell results come from
            // OnEffectEventProcessingFinished, once their targets are known.
            if (card.GameCard.Type == GameCardType.Unit && UnitCardResolved != null)
			{
				var playerSide = card.Player.BattleFieldSide;
				UnitCardResolved(playerSide, card as UnitCard);
			}
		}

		private void OnSwapStarted()
		{
			// The side comes from the battle's current player, because the view's event carries no
			// arguments.
			if (SwapStarted != null)
				SwapStarted(CurrentPlayer.BattleFieldSide);
		}

		/// <summary>
		/// There are two handlers because FilledFromBuffer does not say which pool fired; each one
		/// binds its own side.
		/// </summary>
		private void LeftPlayerManaAdded(KeyValuePair<ColorType, int>[] manaDelta)
		{
			ManaAdded(BattleFieldSide.Left, manaDelta);
		}

		private void RightPlayerManaAdded(KeyValuePair<ColorType, int>[] manaDelta)
		{
			ManaAdded(BattleFieldSide.Right, manaDelta);
		}

		private void ManaAdded(BattleFieldSide playerSide, KeyValuePair<ColorType, int>[] manaDelta)
		{
			if (ManaChanged != null)
				ManaChanged(playerSide, manaDelta);
		}

        private void OnEffectEventProcessingStarted(Effects.Domain.EffectEvent effectEvent)
        {
            // Only skill events reset skill state here; spell state is reset in OnCardResolving.
            if (effectEvent.TargetAdditionalInfo.Skill != null)
            {
                _skillTargets.Clear();
                _checkTargetSkill = true;
                _skillHolder = effectEvent.EffectHolder.Model;
            }
        }

        private void OnEffectCreated(Effects.EffectInstances.IEffectInstance[] effectInstances, Targets.Domain.SelectedTargets selectedTargets)
        {
            // An empty or null batch is ignored and leaves all collected state unchanged.
            if (effectInstances == null || effectInstances.Length == 0)
                return;

            // The first instance decides everything for the batch: whether it counts as skill or
            // spell, and whether the card-creation or target branch runs.
            var effectEvent = effectInstances[0].EffectEvent;
            var isSkill = effectEvent.TargetAdditionalInfo.Skill != null;

            if (effectInstances[0] is Effects.EffectInstances.CreateCardInstance)
            {
                for (int i = 0; i < effectInstances.Length; i++)
                {
                    // Once the first instance is a CreateCardInstance, every instance's Effect is
                    // cast to CreateCardEffect.
                    var effect = (Effects.Domain.CreateCardEffect)effectInstances[i].Effect;

                    GameUnit createdGuardian = null;
                    GameSpell createdSpell = null;

                    // A unit is built from card id, evolve and level. A spell is built from a
                    // UserSpell message carrying only base id and evolve.
                    if (effect.EffectType == EffectType.CreateUnitCard)
                        createdGuardian = App.Instance.GameFactory.CreateGameUnit(effect.CardId, effect.Evolve, effect.Level);
                    else if (effect.EffectType == EffectType.CreateSpellCard)
                    {
                        var spell = new Motor.Protocol.Messages.UserSpell()
                        {
                            BaseId = effect.CardId,
                            Evolve = effect.Evolve
                        };
						createdSpell = App.Instance.GameFactory.CreateGameSpell(spell);
                    }

                    // One creation event is raised per instance; for example, a batch of three
                    // instances raises three events.
                    if (isSkill)
                    {
                        if(CardCreatedBySkill != null)
                            CardCreatedBySkill(effectEvent.TargetAdditionalInfo.BattleFieldSide, effectEvent.EffectHolder.Model, effectEvent.TargetAdditionalInfo.Skill, createdGuardian, createdSpell);
                    }
                    else
                    {
                        // The source spell comes from _card, the card currently resolving.
                        if (CardCreatedBySpell != null)
                            CardCreatedBySpell(effectEvent.TargetAdditionalInfo.BattleFieldSide, _card.GameCard.Spell, createdGuardian, createdSpell);
                    }
                }
            }
            else
            {
                if (effectInstances[0].EffectEvent.TargetAdditionalInfo.Skill != null)
                {
                    // A non-unit instance turns off target checking for its kind. Its event is
                    // then raised even if no targets are added.
                    if (!(effectInstances[0] is Effects.EffectInstances.IUnitEffectInstance))
                        _checkTargetSkill = false;
                }
                else
                {
                    if (!(effectInstances[0] is Effects.EffectInstances.IUnitEffectInstance))
                        _checkTargetSpell = false;
                }
                
                // Targets are added whatever kind of instance this is; a null selection adds
                // nothing.
                if (selectedTargets != null && selectedTargets.Targets != null)
                {
                    if (isSkill)
                    {
                        foreach (var target in selectedTargets.Targets)
                            _skillTargets.Add(target.Model);
                    }
                    else
                    {
                        foreach (var target in selectedTargets.Targets)
                            _spellTargets.Add(target.Model);
                    }
                }
            }
        }

        private void OnEffectEventProcessingFinished(Effects.Domain.EffectEvent effectEvent)
        {
            if (effectEvent.TargetAdditionalInfo.Skill != null)
            {
                if (SkillResolved != null)
                {
                    // Raised when checking is off, or when checking is on and at least one target
                    // was gathered. For example, a skill with only unit effects and no selected
                    // targets is not reported.
                    if (!_checkTargetSkill || (_checkTargetSkill && _skillTargets.Count > 0))
                    {
                        if (_skillHolder != null)
                            SkillResolved(_skillHolder.BattleFieldSide, _skillHolder, effectEvent.TargetAdditionalInfo.Skill, System.Linq.Enumerable.ToList(_skillTargets));
                    }
                }
                // The reset happens whether or not the event was raised, so the next skill starts
                // clean.
                _checkTargetSkill = false;
                _skillHolder = null;
                _skillTargets.Clear();
            }
            else
            {
                if (SpellCardResolved != null)
                {
                    if (!_checkTargetSpell || (_checkTargetSpell && _spellTargets.Count > 0))
                    {
                        // The side comes from the owner of the resolving card, not from the effect
                        // event.
                        var playerSide = _card.Player.BattleFieldSide;
                        SpellCardResolved(playerSide, _card as SpellCard, System.Linq.Enumerable.ToList(_spellTargets));
                    }
                }
                _checkTargetSpell = false;
                _spellTargets.Clear();
            }
        }
	}
}
