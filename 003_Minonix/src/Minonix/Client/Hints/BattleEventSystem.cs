/*
 * Turns battle and input activity into a small set of events for the hint system. Init subscribes
 * to the game's state, swap and card-resolution events, and the private handlers re-raise them in
 * filtered form. Update reports each press of the primary mouse button as Clicked. Calling Init
 * again first drops the subscriptions to the previous game, and destruction raises Destroying
 * before unsubscribing.
 */
using System;
using Minonix.Client.Battle;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Hints
{
	public class BattleEventSystem : MonoBehaviour, IDisposable
	{
		public event Action<BattleFieldSide> TurnStarted;
		public event Action StonesSwapped;
		public event Action Clicked;
		public event Action<BaseCard> CardResolving;
		public event Action<BaseCard> CardResolved;
		public event Action Destroying;

		private BattleGame _battleGame;

		public void Init(BattleGame battleGame)
		{
			// Re-initialising detaches from the earlier game so its events stop reaching this
			// object.
			if (_battleGame != null)
			{
				Dispose();
			}

			_battleGame = battleGame;
			_battleGame.StateChanged += OnStateChanged;
			_battleGame.StoneBoardController.Swapped += OnStonesSwapped;
			_battleGame.CardManager.CardResolvingEvent += OnCardResolving;
			_battleGame.CardManager.CardResolvedEvent += OnCardResolved;
		}

		public void Dispose()
		{
			_battleGame.StateChanged -= OnStateChanged;
			_battleGame.StoneBoardController.Swapped -= OnStonesSwapped;
			_battleGame.CardManager.CardResolvingEvent -= OnCardResolving;
			_battleGame.CardManager.CardResolvedEvent -= OnCardResolved;
		}

		[UsedImplicitly]
		private void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				Clicked?.Invoke();
			}
		}

		[UsedImplicitly]
		private void OnDestroy()
		{
			// Raised before Dispose so listeners can tear themselves down first.
			Destroying?.Invoke();
			Dispose();
		}

		private void OnStonesSwapped(GridPosition pos1, GridPosition pos2, SwapResult result)
		{
			if (result == SwapResult.Successful)
			{
				StonesSwapped?.Invoke();
			}
		}

		private void OnStateChanged(BattleState battleState)
		{
			// A turn starts whenever the acting player changes, and the side reported is that of
			// the new current player.
			if (battleState == BattleState.ActorChanged)
			{
				var actorSide = _battleGame.CurrentPlayer.BattleFieldSide;
				TurnStarted?.Invoke(actorSide);
			}
		}

		private void OnCardResolving(BaseCard card)
		{
			CardResolving?.Invoke(card);
		}

		private void OnCardResolved(BaseCard card)
		{
			CardResolved?.Invoke(card);
		}
	}
}
