/*
 * An effect instance with a settable remaining duration that can be removed and restored.
 */
namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public interface IContinuousEffectInstance : IEffectInstance
    {
        int RemainingDuration { get; set; }

        void Remove();

        void Restore();
    }
}
