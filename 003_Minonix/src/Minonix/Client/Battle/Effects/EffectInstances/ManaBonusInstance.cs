/*
 * Changes one mana color in the given champion's player pool by a fixed bonus. The same code
 * serves both the give-mana and reduce-mana effect types.
 */
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Unit;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class ManaBonusInstance : CommonEffectInstance
	{
		private readonly IUnitController _playerChampion;
		private readonly ColorType _color;
		private readonly int _bonus;

		public ManaBonusInstance(EffectInstanceParameters parameters,
			IUnitController playerChampion, ColorType color, int bonus) : base(parameters)
		{
			_playerChampion = playerChampion;
			_color = color;
			_bonus = bonus;
		}

		public override EffectType[] SupportedEffectTypes => new[]
		{
			EffectType.GiveMana, EffectType.ReduceMana
		};

		protected override void OnApply()
		{
			// The bonus is passed as given and the effect type is never consulted, so any sign a
			// reduction needs must already be in the bonus, such as -2.
			_playerChampion.Player.ManaPool.ChangeMana(_color, _bonus);
		}
	}
}
