/*
 * Produces exactly one DrawCardInstance per effect, built with the BattleField and the current
 * event and effect. No targets are selected, so OnCreated gets a null selection.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;


namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    public sealed class DrawCardCreator : EffectInstanceCreator
    {
        #region CONSTRUCTORS

        public DrawCardCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
            : base(targetManager, battleField, effectAnimationManager)
        {
        }

        #endregion

        protected override void Create()
        {
            IEffectInstance[] effectInstances = new IEffectInstance[1];
            // The instance is given BattleField rather than EffectAnimationManager.
            effectInstances[0] = new DrawCardInstance(BattleField, new EffectInstanceParameters(EffectEvent, Effect));

            OnCreated(effectInstances, null);
        }
    }
}
