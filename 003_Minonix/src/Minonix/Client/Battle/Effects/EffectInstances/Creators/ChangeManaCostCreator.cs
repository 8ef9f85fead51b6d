/*
 * Produces a single ChangeManaCostInstance for the current effect without selecting any targets.
 * The instance receives the BattleField directly, and OnCreated gets a null selection because no
 * targeting took place.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;

using Battle.Skills.EffectInstances;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    public class ChangeManaCostCreator : EffectInstanceCreator
    {
        #region CONSTRUCTORS

        public ChangeManaCostCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
            : base(targetManager, battleField, effectAnimationManager)
        {
        }

        #endregion

        protected override void Create()
        {
            IEffectInstance[] effectInstances = new IEffectInstance[1];
            EffectInstanceParameters parameters = new EffectInstanceParameters(EffectEvent, Effect);
            // The instance is built with BattleField, not EffectAnimationManager.
            effectInstances[0] = new ChangeManaCostInstance(BattleField, parameters);

            OnCreated(effectInstances, null);
        }
    }
}
