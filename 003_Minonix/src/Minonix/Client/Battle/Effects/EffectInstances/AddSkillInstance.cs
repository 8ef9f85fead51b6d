/*
 * Gives a unit an extra skill while the effect lasts. Applying adds the skill to the unit's model
 * and removing takes it out again. Each step is followed by an optional callback so other code can
 * react to the change.
 */
using System;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core.Pool;
using Logger = Minonix.Utils.Logger;
using Motor.Model;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public sealed class AddSkillInstance : UnitContinuousEffectInstance<SkillParameters>
    {
        private readonly Action<AddSkillInstance> _skillAddedCallback;
        private readonly Action<AddSkillInstance> _skillRemovedCallback;

        public AddSkillInstance(SkillParameters parameters, IEffectAnimationManager effectAnimationManager)
            :base(parameters, effectAnimationManager)
        {
            Skill = parameters.Skill;
            _skillAddedCallback = parameters.SkillAddedCallback;
            _skillRemovedCallback = parameters.SkillRemovedCallback;
        }

        public Skill Skill { get; private set; }

        public override EffectType[] SupportedEffectTypes
        {
            get { return new [] { EffectType.AddSkillPositive, EffectType.AddSkillNegative }; }
        }

        protected override void OnApply()
        {
            // The model is updated before the callback runs, so the callback already sees the new
            // skill in the unit's skill list.
            Unit.Model.Skills.Add(Skill);
            if (_skillAddedCallback != null)
                _skillAddedCallback(this);
        }

        protected override void OnRemove()
        {
            // Removal uses the same order: the skill is gone from the model before the removed
            // callback fires.
            Unit.Model.Skills.Remove(Skill);
            if (_skillRemovedCallback != null)
                _skillRemovedCallback(this);
        }
    }
}
