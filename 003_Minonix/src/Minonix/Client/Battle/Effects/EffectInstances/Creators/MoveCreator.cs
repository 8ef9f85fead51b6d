/*
 * Builds one MoveInstance per selected target. Create only requests targets through GetTargets;
 * OnTargetsUpdated pairs each target with the current effect event and effect in a
 * UnitInstanceParameters, gives each instance the battle field and the animation manager, and
 * passes the array, in target order, to OnCreated together with the selection.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    /// <summary>
    /// Move units to new position.
    /// </summary>
    public class MoveCreator : EffectInstanceCreator
    {
        #region Construction and Destruction

        public MoveCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
            : base (targetManager, battleField, effectAnimationManager)
        { }

        #endregion

        #region Methods

        protected override void Create()
        {
            GetTargets();
        }

        protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
        {
            base.OnTargetsUpdated(selectedTargets);

            List<IUnitController> targets = selectedTargets.Targets;
            IEffectInstance[] effects = new IEffectInstance[targets.Count];

            // Bounded by the array length, which equals the target count, so an empty selection
            // yields an empty array rather than null.
            for (int i = 0; i < effects.Length; i++)
            {
                UnitInstanceParameters animationEffectParameters = new UnitInstanceParameters(EffectEvent, Effect, targets[i]);
                effects[i] = new MoveInstance(BattleField, animationEffectParameters, EffectAnimationManager);
            }

            OnCreated(effects, selectedTargets);
        }

        #endregion
        }
}
