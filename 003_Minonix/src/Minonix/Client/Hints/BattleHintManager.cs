/*
 * Shows at most one gameplay hint at a time, each after a delay, and removes it when the player
 * acts. The constructor spawns a finger prefab and hands it to three handlers, each of which
 * builds a hint view or returns null when nothing applies. A turn start on the left side, or a
 * unit or spell starting to resolve, schedules a handler through one shared coroutine, so a new
 * request cancels the one still pending. A resolved card or any click cancels the pending handler
 * and hides the visible hint. Destruction of the event system disposes the whole manager.
 */
using System;
using System.Collections;
using Assets.Scripts.Common;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Hints.Handlers;
using Minonix.Client.Hints.Views;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Hints
{
	public class BattleHintManager : IDisposable
	{
		/// <summary>
		/// Seconds to wait before each kind of hint is looked up; all three are 3 seconds.
		/// </summary>
		private const float UnitResolvingHandlerDelay = 3f;
		private const float SpellResolvingHandlerDelay = 3f;
		private const float ChargedCardHandlerDelay = 3f;

		private readonly BattleGame _battleGame;
		private readonly BattleEventSystem _eventSystem;
		private readonly FingerController _finger;

		private readonly ChargedCardHandler _chargedCardHandler;
		private readonly UnitCardResolvedHandler _unitCardResolvedHandler;
		private readonly SpellCardResolvedHandler _spellCardResolvedHandler;

		private Coroutine _delayedHandlerCoroutine;

		private HintView _activeHintView;

		public BattleHintManager(BattleGame battleGame, BattleEventSystem eventSystem)
		{
			_battleGame = battleGame;
			_eventSystem = eventSystem;

			// The finger is a new scene object owned by this manager and destroyed in Dispose; its
			// z is set to -7 while x and y keep the prefab's values.
			_finger = UnityEngine.Object.Instantiate(HeroesAssetManager.Instance.GetAsset<FingerController>("Tutorial/AiFinger/Finger.prefab"));
			_finger.transform.position = new Vector3(_finger.transform.position.x, _finger.transform.position.y, -7f);

			_chargedCardHandler = new ChargedCardHandler(_battleGame, _finger);
			_unitCardResolvedHandler = new UnitCardResolvedHandler(_battleGame, _finger);
			_spellCardResolvedHandler = new SpellCardResolvedHandler(_battleGame, _finger);

			_eventSystem.TurnStarted += OnTurnStarted;
			_eventSystem.CardResolving += OnCardResolving;
			_eventSystem.CardResolved += OnCardResolved;
			_eventSystem.Clicked += OnClicked;
			_eventSystem.Destroying += OnDestroying;
		}

		public void Dispose()
		{
			_eventSystem.TurnStarted -= OnTurnStarted;
			_eventSystem.CardResolving -= OnCardResolving;
			_eventSystem.CardResolved -= OnCardResolved;
			_eventSystem.Clicked -= OnClicked;
			_eventSystem.Destroying -= OnDestroying;

			CancelHint();

			if (_finger != null)
			{
				UnityEngine.Object.Destroy(_finger.gameObject);
			}
		}

		private void OnTurnStarted(BattleFieldSide side)
		{
			// A visible hint is left alone when a new turn starts.
			if (_activeHintView != null)
			{
				return;
			}

			// On the right side's turn, any pending or visible hint is removed instead of a new
			// one being scheduled.
			if (side != BattleFieldSide.Left)
			{
				CancelHint();
				return;
			}

			DelayedHandler(() =>
			{
				var view = _chargedCardHandler.Handle(new ChargedCardParams());

				if (view != null)
				{
					_activeHintView = view;
					_activeHintView.Show();
				}
			}, ChargedCardHandlerDelay);
		}

		private void OnCardResolving(BaseCard baseCard)
		{
			if (baseCard.GameCard.Type == GameCardType.Unit)
			{
				DelayedHandler(() =>
				{
					var view = _unitCardResolvedHandler.Handle(new UnitCardResolvedParams(baseCard as UnitCard));

					if (view != null)
					{
						_activeHintView = view;
						_activeHintView.Show();
					}
				}, UnitResolvingHandlerDelay);
			}
			else if (baseCard.GameCard.Type == GameCardType.Spell)
			{
				DelayedHandler(() =>
				{
					var view = _spellCardResolvedHandler.Handle(new SpellCardResolvedParams(baseCard as SpellCard));

					if (view != null)
					{
						_activeHintView = view;
						_activeHintView.Show();
					}
				}, SpellResolvingHandlerDelay);
			}
		}

		private void OnCardResolved(BaseCard baseCard)
		{
			CancelHint();
		}

		private void OnClicked()
		{
			CancelHint();
		}

		private void OnDestroying()
		{
			Dispose();
		}

		/// <summary>
		/// Stops the pending handler and hides the visible hint, and does nothing when neither
		/// exists.
		/// </summary>
		private void CancelHint()
		{
			if (_delayedHandlerCoroutine != null)
			{
				GlobalCoroutineRunner.Instance.StopCoroutine(_delayedHandlerCoroutine);
			}

			if (_activeHintView != null)
			{
				_activeHintView.Hide();
				_activeHintView = null;
			}
		}

		/// <summary>
		/// Coroutines run on the global runner because this class is not a MonoBehaviour, and
		/// stopping the previous one leaves only the latest request pending.
		/// </summary>
		private void DelayedHandler(Action action, float delay)
		{
			if (_delayedHandlerCoroutine != null)
			{
				GlobalCoroutineRunner.Instance.StopCoroutine(_delayedHandlerCoroutine);
			}

			_delayedHandlerCoroutine = GlobalCoroutineRunner.Instance.StartCoroutine(DelayedCoroutine(action, delay));
		}

		private IEnumerator DelayedCoroutine(Action action, float delay)
		{
			yield return new WaitForSeconds(delay);
			action();
		}
	}
}
