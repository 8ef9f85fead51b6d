/*
 * Creates a single stone removal instance without asking for targets, so target settings play no
 * part.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    /// <summary>
    /// Create RemoveStones.
    /// </summary>
    /// <remarks>
    /// Target settings is not using.
    /// This effect always remove all stones from the board.
    /// </remarks>
    public sealed class RemoveStonesCreator : EffectInstanceCreator
    {
        #region Construction and Destruction

        public RemoveStonesCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
            : base (targetManager, battleField, effectAnimationManager)
        { }

        #endregion

        #region Methods

        protected override void Create()
        {
            // The array always holds exactly one instance, built only from the effect event and
            // effect.
            var effects = new IEffectInstance[]
            {
                new RemoveStonesInstance(new EffectInstanceParameters(EffectEvent, Effect))
            };

            // Null is passed for the targets because GetTargets is never called and no selection
            // exists.
            OnCreated(effects, null);
        }

        #endregion
        }
}
