/*
 * Contract for effect instances that carry a settable remaining duration.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
	internal interface IContinuousEffectInstance
	{
		int RemainingDuration { get; set; }
	}
}
