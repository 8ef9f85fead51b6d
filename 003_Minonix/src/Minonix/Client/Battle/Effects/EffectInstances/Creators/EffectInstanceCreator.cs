/*
 * Base for creators that turn an effect and its triggering event into effect instances. The public
 * Create stores the event, the effect, the previous targets and the two callbacks, then calls the
 * subclass's Create. A subclass needing targets calls GetTargets, which asks the target manager
 * for them. A failed selection fires the cancel callback; otherwise OnTargetsUpdated lets the
 * subclass build instances and report them through OnCreated. Both callbacks are cleared after
 * either outcome, so each Create call reports at most once.
 */
namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    using Minonix.Client.Battle.Effects.Animation;
    using Minonix.Client.Battle.Effects.Domain;
    using Minonix.Client.Battle.Targets;
    using Minonix.Client.Battle.Targets.Domain;
    using System;

    /// <summary>
    /// Creator class of instances for effects.
    /// </summary>
    public abstract class EffectInstanceCreator : IEffectInstanceCreator
	{
		private readonly ITargetManager _targetManager;
		private readonly IBattleField _battleField;
		private readonly IEffectAnimationManager _effectAnimationManager;
		/// <summary>
		/// Targets chosen by the previous effect, passed to the target selector together with this
		/// effect's target settings.
		/// </summary>
		private SelectedTargets _prevEffectSelectedTargets;

		public EffectInstanceCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
		{
			_targetManager = targetManager;
			_battleField = battleField;
			_effectAnimationManager = effectAnimationManager;
		}

        /// <summary>
        /// Event raised if instance were successfully created;
        /// </summary>
        private event Action<IEffectInstance[], SelectedTargets> OnCreatedEvent;
        private event Action OnCancelEvent;

		protected EffectEvent EffectEvent { get; private set; }
		protected Effect Effect { get; private set; }

		protected IBattleField BattleField { get { return _battleField; } }
		protected IEffectAnimationManager EffectAnimationManager { get { return _effectAnimationManager; } }

		public void Create(EffectEvent effectEvent, Effect effect, SelectedTargets prevEffectSelectedTargets, 
			Action<IEffectInstance[], SelectedTargets> onCreated, Action onCancel)
		{
			// Assignment replaces any callbacks left from an earlier Create call that has not
			// finished.
			OnCreatedEvent = onCreated;
			OnCancelEvent = onCancel;
			EffectEvent = effectEvent;
			Effect = effect;
			_prevEffectSelectedTargets = prevEffectSelectedTargets;
			// The fields must be set first, because GetTargets and subclasses read Effect and
			// EffectEvent.
			Create();
		}

		protected void OnCreated(IEffectInstance[] instances, SelectedTargets selectedTarget)
		{
			if (OnCreatedEvent != null)
			{
				OnCreatedEvent(instances, selectedTarget);
			}

			// With both callbacks cleared, a second OnCreated for the same Create call reports
			// nothing.
			OnCancelEvent = null;
			OnCreatedEvent = null;
		}

		protected void GetTargets()
		{
			var targetSelectorParams = new TargetSelectorParameters(
				Effect.TargetSettings, EffectEvent.TargetAdditionalInfo, _prevEffectSelectedTargets, Effect);

			_targetManager.GetSelectedTargets(targetSelectorParams, OnTargetsSelected);
		}

		/// <summary>
		/// The default does nothing, so a subclass that calls GetTargets without overriding this
		/// never reports creation or cancel.
		/// </summary>
		protected virtual void OnTargetsUpdated(SelectedTargets selectedTargets)
		{
        }

		private void OnTargetsSelected(SelectedTargets selectedTargets)
		{
			// A null result is not treated as a cancel; it goes to OnTargetsUpdated just like a
			// successful selection.
			if (selectedTargets != null && !selectedTargets.Succeed)
			{
				if (OnCancelEvent != null)
				{
					OnCancelEvent();
				}

				OnCancelEvent = null;
				OnCreatedEvent = null;
			}
			else
			{
				OnTargetsUpdated(selectedTargets);
			}
		}

		protected abstract void Create();
	}
}
