/*
 * Generic base for effect instances. It stores the parameters and exposes their event and effect.
 * At construction it checks that the effect's type appears in the subclass's SupportedEffectTypes
 * list. Subclasses implement Apply and call Complete, which raises OnComplete with this instance
 * for its listeners.
 */
using System;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public abstract class EffectInstance<T> : IEffectInstance
		where T : EffectInstanceParameters
	{
		protected readonly T Parameters;

		public EffectEvent EffectEvent { get; protected set; }
		public Effect Effect { get; protected set; }

		public abstract EffectType[] SupportedEffectTypes { get; }

		protected EffectInstance(T parameters)
		{
			Parameters = parameters;

			EffectEvent = parameters.EffectEvent;
			Effect = parameters.Effect;

			// A missing event or effect logs a warning and returns early. The type check is
			// skipped, and the instance is still built with the null members.
			if (EffectEvent == null || Effect == null)
			{
				LogService.Warning(this, LogType.Effect,
					"BaseEffectInstance ctor | " + (Effect == null ? "effect" : "effect event ")
					+ " == null");
				return;
			}

			// SupportedEffectTypes is a virtual call made from the constructor, so overrides run
			// before their own constructor bodies and must not depend on fields those bodies set.
			bool isSupported = Array.Exists(
				SupportedEffectTypes,
				e => e == Effect.EffectType
			);

			// A mismatch is only logged as an error; construction still succeeds.
			if (!isSupported)
			{
				LogService.Error(this, LogType.Effect, "Effect type ", Effect.EffectType,
					"isn't supported by", GetType().Name);
			}
		}

		public event Action<IEffectInstance> OnComplete;
		public abstract void Apply();

		protected void Complete()
		{
			OnComplete?.Invoke(this);
		}
	}
}
