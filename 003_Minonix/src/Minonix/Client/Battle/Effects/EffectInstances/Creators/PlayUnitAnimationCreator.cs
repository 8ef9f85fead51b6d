/*
 * Builds instances that play a named animation on each selected target. The animation name comes
 * from the effect, which is cast to PlayUnitAnimationEffect, and the same name is passed to every
 * target's parameters before the array goes to OnCreated.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    public sealed class PlayUnitAnimationCreator : EffectInstanceCreator
    {
        #region Construction and Destruction

        public PlayUnitAnimationCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
            : base(targetManager, battleField, effectAnimationManager)
        {

        }

        #endregion

        #region Methods

        protected override void Create()
        {
            GetTargets();
        }

        protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
        {
            base.OnTargetsUpdated(selectedTargets);

            // The cast throws InvalidCastException if this creator is given any other effect type;
            // the name is read once and shared by all targets.
            string animation = ((PlayUnitAnimationEffect) Effect).Animation;

            var effects = new IEffectInstance[selectedTargets.Targets.Count];

            for (int i = 0; i < selectedTargets.Targets.Count; i++)
            {
                var parameters = new PlayUnitAnimationParameters(EffectEvent, Effect, selectedTargets.Targets[i], animation);
                effects[i] = new PlayUnitAnimationInstance(parameters, EffectAnimationManager);
            }

            OnCreated(effects, selectedTargets);
        }

        #endregion
        }
}
