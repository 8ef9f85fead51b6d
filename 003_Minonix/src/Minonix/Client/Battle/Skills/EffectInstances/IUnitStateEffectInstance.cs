/*
 * Contract for an effect bound to one unit that can be removed.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
	internal interface IUnitStateEffectInstance
	{
		Unit Unit { get; }

		void Remove();
	}
}
