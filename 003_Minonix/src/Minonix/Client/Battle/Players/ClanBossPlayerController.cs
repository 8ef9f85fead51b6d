/*
 * Runs the clan boss's turn with the same card chain and stone-swap flow as the regular AI player,
 * but different timing and move choice. After a three-second pause it waits for any running card
 * effects to finish. It then waits two more seconds before playing charged cards one by one
 * through the OnCardDisappear event chain. The swap takes the largest match within the size cap,
 * or any move when none fit. There are no scripted tutorial swaps.
 */
using Minonix.Client.Battle.AI;
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Motor.Model;
using Motor.Shared.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle.Game;
using UnityEngine;

namespace Minonix.Client.Battle.Players
{
	public class ClanBossPlayerController : PlayerController
	{
		private AISettings _aISettings;

		private MovesFinder _stoneBoardMovesFinder;
		private List<BaseCard> _readyCards;
		/// <summary>
		/// Per-turn chain state, reset in StartPerformTurn before the first card is tried.
		/// </summary>
		private int _resolvedCardsCount, _currentCard, _maxCardsCount;
        private int _tutorStep;

		private readonly int MinChainLen;

		public ClanBossPlayerController(CardManager cardManager)
			: base(cardManager)
		{
			var view = BattleGame.Instance.View;

            MinChainLen = view.StoneBoardView.MinChainLen;

			_stoneBoardMovesFinder = new MovesFinder(MinChainLen);
		}

		protected override void OnInit(PlayerCards playerCards)
		{
			AISettings aiSettings = null;
			var aiPlayerCards = playerCards as AiPlayerCards;
			if (aiPlayerCards != null)
			{
				aiSettings = aiPlayerCards.AiSettings;
			}

			_aISettings = aiSettings ?? new AISettings
			{
				BestColorMatch = 100,
				MaxCardsPerTurn = 5,
				MaxStonesInMatch = 7
			};
		}

		public override void PerformTurn()
		{
			PlayerContainerView.ManaPool.Show();
			ShowCards();
			DisableCards();
			PlayerContainerView.StartCoroutine(OnPerformTurn());
		}

		public override void DrawCard(bool withApear)
		{
			OnDrawCard(false);
		}

		public override void EndTurn()
		{
			PlayerContainerView.ManaPool.Hide(0.3f);
			HideCards();
		}

		protected override void OnDispose()
		{
		}

		/// <summary>
		/// Each card's charge is recomputed from current mana. A usable card is thrown and the
		/// chain waits for its event; otherwise it advances at once. Finish runs when the list or
		/// the resolved-card cap is exhausted.
		/// </summary>
		protected virtual void ResolveNextCard()
		{
			_currentCard++;
			if (_resolvedCardsCount < _maxCardsCount && _readyCards.Count > _currentCard)
			{
				var card = _readyCards[_currentCard];
				card.SetCharge(PlayerContainerView.ManaPool.GetAmount(card.GameCard.Color));
				if (card.IsCharged && CardManager.CanUseCard(card))
				{
					card.OnCardDisappear += OnCardDisappear;
					card.CardHideEvent += OnCardDisappear;
					card.ThrowCard();
				}
				else
				{
					OnCardDisappear(card);
				}
			}
			else
			{
				Finish();
			}
		}

		protected virtual void Finish()
		{
			SwapStones();
		}

		/// <summary>
		/// Moves over MaxStonesInMatch are dropped unless none fit, in which case all are kept; the
		/// sort then puts the largest first.
		/// </summary>
		protected void SwapStones()
		{
			var matches = _stoneBoardMovesFinder.Find(BattleGame.Instance.StoneBoardController.Model.Stones);
			var maxMatch = _aISettings == null ? int.MaxValue : _aISettings.MaxStonesInMatch;
			if (maxMatch < MinChainLen)
			{
				maxMatch = MinChainLen;
			}
			var goodMatches = new List<Match>();
			var allMatches = new List<Match>();
			foreach (var match in matches)
			{
				var m = new Match(match);
				allMatches.Add(m);
				if (m.Count <= maxMatch)
				{
					goodMatches.Add(m);
				}
			}

			// allMatches holds the same Match objects unfiltered, so the fallback reuses them
			// without rebuilding.
			if (goodMatches.Count == 0)
			{
				goodMatches = allMatches;
			}
			if (goodMatches.Count == 0)
			{
				return;
			}

			goodMatches.Sort((m1, m2) => m2.Count.CompareTo(m1.Count));

			Match move;
			// With the default BestColorMatch of 100, every roll from 1 to 100 takes the largest
			// match; lower values sometimes pick a random move instead.
			if (_aISettings == null || BattleRandom.Instance.Next(1, 100) <= _aISettings.BestColorMatch)
			{
				move = FindBestMove(goodMatches);
			}
			else
			{
				move = goodMatches[BattleRandom.Instance.Next(0, goodMatches.Count)];
			}
			
			SwapStone(move.Position1, move.Position2);
		}

		/// <summary>
		/// If effects are still running after the first delay, the turn start is handed to
		/// EndEffects; otherwise it waits two more seconds and starts directly. Either path adds
		/// two seconds before StartPerformTurn.
		/// </summary>
		private IEnumerator OnPerformTurn()
		{
			yield return new WaitForSeconds(3f);

			if (CardManager.EffectManager.IsProcessing)
			{
				CardManager.EffectManager.EndEffects += EffectManagerOnEndEffects;
			}
			else
			{ 
				yield return new WaitForSeconds(2f);
				StartPerformTurn();
			}
		}

		private void EffectManagerOnEndEffects()
		{
			// Unsubscribes first, so a later EndEffects cannot start a second turn.
			CardManager.EffectManager.EndEffects -= EffectManagerOnEndEffects;
			PlayerContainerView.StartCoroutine(CallActionWithDelayed(2, StartPerformTurn));
		}

		private void StartPerformTurn()
		{
            // The turn may have passed to another player during the delays; in that case nothing
            // is played.
            if (BattleGame.Instance.CurrentPlayer != this)
            {
                return;
            }
			_readyCards = new List<BaseCard>();
			for (int i = 0; i < HandCards.Length; i++)
			{
				if (HandCards[i] != null && HandCards[i].IsCharged)
				{
					_readyCards.Add(HandCards[i]);
				}
			}

			_readyCards.Sort((c1, c2) => c2.GameCard.Type.CompareTo(c1.GameCard.Type));

			_maxCardsCount = _aISettings == null ? HandCards.Length : _aISettings.MaxCardsPerTurn;
			_resolvedCardsCount = 0;
			_currentCard = -1;
			ResolveNextCard();
		}

		private void OnCardDisappear(BaseCard baseCard)
		{
			baseCard.OnCardDisappear -= OnCardDisappear;
			baseCard.CardHideEvent -= OnCardDisappear;
			if (baseCard.IsResolved)
			{
				_resolvedCardsCount++;
			}

			ResolveNextCard();
		}

		/// <summary>
		/// No colour weighting here: the list arrives sorted largest first, so this returns the
		/// biggest match.
		/// </summary>
		private Match FindBestMove(List<Match> matches)
		{
			if (matches.Count == 0)
			{
				return null;
			}
			
			return matches[0];
		}

		/// <summary>
		/// Coroutine helper: waits delay seconds, then invokes action.
		/// </summary>
		private IEnumerator CallActionWithDelayed(float delay, Action action)
		{
			yield return new WaitForSeconds(delay);
			action();
		}


		private class Match
		{
			public Match(MoveResult moveResult)
			{
				var enumerator = moveResult.matches.GetEnumerator();
				enumerator.MoveNext();
				var match = enumerator.Current;

				Color = (ColorType)match.Key;
				Count = match.Value;
				Position1 = moveResult.position1;
				Position2 = moveResult.position2;
			}

			public ColorType Color { get; private set; }
			public int Count { get; private set; }
			public GridPosition Position1 { get; private set; }
			public GridPosition Position2 { get; private set; }
		}

		private class ColorWeight
		{
			public ColorWeight(ColorType color)
			{
				Color = color;
			}

			public ColorType Color { get; private set; }
			public int Weight { get; set; }
		}
	}
}
