/*
 * Emits a single CreateCardInstance for the effect without asking for targets. It hands the
 * instance the BattleField plus an EffectInstanceParameters built from the current event and
 * effect.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;


namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    public sealed class CreateCardCreator : EffectInstanceCreator
    {
        #region CONSTRUCTORS

        public CreateCardCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
            : base(targetManager, battleField, effectAnimationManager)
        {
        }

        #endregion

        protected override void Create()
        {
            IEffectInstance[] effectInstances = new IEffectInstance[1];
            effectInstances[0] = new CreateCardInstance(BattleField, new EffectInstanceParameters(EffectEvent, Effect));

            // The second argument is null because this path never calls GetTargets.
            OnCreated(effectInstances, null);
        }
    }
}
