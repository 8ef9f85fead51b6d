/*
 * Works out which units an effect hits. GetTargets runs a fixed chain of selectors over one shared
 * list, each only when its CouldSelect accepts the settings, then narrows the list to the special
 * target if one is set. GetSelectedTargets either reuses the previous effect's living targets,
 * hands the candidates to a per-side selectable selector that may answer later, or reports them at
 * once. The caller's callback is stored in one field and fired at most once per request, and
 * notifications from the per-side selectors are forwarded through NotificationEvent.
 */
namespace Minonix.Client.Battle.Targets
{
	using System;
	using System.Collections.Generic;
	using Minonix.Client.Battle.Domain;
	using Minonix.Client.Battle.Players;
	using Minonix.Client.Battle.Settings;
	using Minonix.Client.Battle.Targets.Domain;
	using Minonix.Client.Battle.Targets.Selectors;
	using Minonix.Client.Battle.Targets.Selectors.Selectable;
	using Minonix.Client.Battle.Type;
	using Minonix.Client.Battle.Unit;
	using Minonix.Client.Gui.Views.ToastNotifications;
	using global::Battle.Targets.Domain;

	public class TargetManager : ITargetManager, IDisposable
	{
		private IBattleField _battleField;
		private List<ITargetSelector> _selectors;

		/// <summary>
		/// Keyed by side, and only Left and Right are ever added, so the lookup in
		/// GetSelectedTargets needs TargetAdditionalInfo.BattleFieldSide to be one of them.
		/// </summary>
		private Dictionary<BattleFieldSide, ISelectableTargetSelector> _selectableTargetSelectors;

		/// <summary>
		/// Holds the callback of the single pending request, and a new request overwrites it.
		/// </summary>
		private event Action<SelectedTargets> SelectedTargetsEvent;

		public event Action<ToastNotificationType> NotificationEvent;

		public TargetManager(IBattleField battleField, BaseBattleSettings battleSettings)
		{
			_battleField = battleField;

			// Order matters: each selector edits the list left by the ones before it, so
			// TargetAmountSelector, placed last, removes the holder and draws its random target
			// from everything already added.
			_selectors = new List<ITargetSelector>
			{
				new ChampionTargetSelector(_battleField),
				new GuardianTargetSelector(_battleField),
				new SelfTargetSelector(_battleField),
				new LineTargetSelector(_battleField),
				new InitiatorTargetSelector(_battleField),
				new TargetAmountSelector(_battleField)
			};

			InitializeTargetSelector(battleSettings);
		}

		public void InitializeTargetSelector(BaseBattleSettings battleSettings)
		{
			// Re-initialising first disposes and unsubscribes the old per-side selectors, so they
			// stop raising notifications into this manager.
			if ((_selectableTargetSelectors != null) && (_selectableTargetSelectors.Count > 0))
			{
				foreach (ISelectableTargetSelector selectableTargetSelector in _selectableTargetSelectors.Values)
				{
					selectableTargetSelector.Dispose();
					selectableTargetSelector.NotificationEvent -= Notify;
				}

				_selectableTargetSelectors.Clear();
			}

			if (battleSettings.BattleType == BattleType.Pvp)
			{
				// The cast requires Pvp settings to be a PvpBattleSettings, and any other type
				// throws InvalidCastException here.
				if (((PvpBattleSettings) battleSettings).Reconnect)
				{
					_selectableTargetSelectors = new Dictionary<BattleFieldSide, ISelectableTargetSelector>
					{
						{ BattleFieldSide.Left, new ReconnectPlayerTargetSelector(_battleField) },
						{ BattleFieldSide.Right, new ReconnectOpponentTargetSelector(_battleField) }
					};
				}
				else
				{
					_selectableTargetSelectors = new Dictionary<BattleFieldSide, ISelectableTargetSelector>
					{
						{ BattleFieldSide.Left, new NetworkPlayerTargetSelector(_battleField) },
						{ BattleFieldSide.Right, new NetworkOpponentTargetSelector(_battleField) }
					};
				}
			}
			else
			{
				_selectableTargetSelectors = new Dictionary<BattleFieldSide, ISelectableTargetSelector>
				{
					{ BattleFieldSide.Left, new PlayerTargetSelector(_battleField) },
					{ BattleFieldSide.Right, new AiTargetSelector(_battleField) }
				};
			}

			foreach (ISelectableTargetSelector selectableTargetSelector in _selectableTargetSelectors.Values)
			{
				selectableTargetSelector.NotificationEvent += Notify;
			}
		}

		public void GetSelectedTargets(TargetSelectorParameters parameters, Action<SelectedTargets> onSelectedTargets)
		{
			TargetSettings targetSettings = parameters.TargetSettings;
			TargetAdditionalInfo targetAdditionalInfo = parameters.TargetAdditionalInfo;

			SelectedTargetsEvent = onSelectedTargets;

			if (targetSettings.UsePreviousTarget)
			{
				// Previous targets with dead are not valid check it before use.
				if (parameters.PrevEffectSelectedTargets != null)
				{
					List<IUnitController> prevTargets = parameters.PrevEffectSelectedTargets.Targets;
					// Dead units are removed in place, so the previous selection's own list loses
					// them too. A null previous selection reaches the callback as null.
					prevTargets.RemoveAll(controller => controller.Model.CurrentHp <= 0);
				}

				OnSelectedTargets(parameters.PrevEffectSelectedTargets);
				return;
			}

			List<IUnitController> targets = GetTargets(targetSettings, targetAdditionalInfo);

			ISelectableTargetSelector targetSelector = _selectableTargetSelectors[targetAdditionalInfo.BattleFieldSide];
			// With no candidates the selectable selector is skipped and the empty result is
			// reported directly, so no side is asked to choose from nothing.
			if (targetSelector.CouldSelect(targetSettings) && (targets.Count > 0))
			{
				IPlayerController currentPlayer = _battleField.GetSideModel(targetAdditionalInfo.BattleFieldSide).Player;
				targetSelector.SelectTarget(parameters.Effect, parameters.TargetAdditionalInfo, currentPlayer, targets, OnSelectedTargets);
				return;
			}

			OnSelectedTargets(new SelectedTargets(true, targets));
		}

		public List<IUnitController> GetTargets(TargetSettings targetSettings, TargetAdditionalInfo targetAdditionalInfo)
		{
			var targets = new List<IUnitController>();

			for (var selectorIndex = 0; selectorIndex < _selectors.Count; selectorIndex++)
			{
				if (_selectors[selectorIndex].CouldSelect(targetSettings))
				{
					_selectors[selectorIndex].FillTargets(targetSettings, targetAdditionalInfo, targets);
				}
			}

			if (targetAdditionalInfo.SpecialTarget != null)
			{
				// Keeps at most the special target, and only if some selector added it; otherwise
				// the list ends up empty.
				targets.RemoveAll(target => target != targetAdditionalInfo.SpecialTarget);
			}

			return targets;
		}

		private void OnSelectedTargets(SelectedTargets selectedTargets)
		{
			if (SelectedTargetsEvent != null)
			{
				Action<SelectedTargets> listeners = SelectedTargetsEvent;
				// Clearing the field before invoking makes each callback fire once, and lets a
				// listener start a new request without its callback being wiped afterwards.
				SelectedTargetsEvent = null;
				listeners(selectedTargets);
			}
		}

		public void Dispose()
		{
			foreach (KeyValuePair<BattleFieldSide, ISelectableTargetSelector> pair in _selectableTargetSelectors)
			{
				pair.Value.NotificationEvent -= Notify;
				pair.Value.Dispose();
			}

			SelectedTargetsEvent = null;
		}

		private void Notify(ToastNotificationType notificationType)
		{
			if (NotificationEvent != null)
			{
				NotificationEvent(notificationType);
			}
		}
	}
}
