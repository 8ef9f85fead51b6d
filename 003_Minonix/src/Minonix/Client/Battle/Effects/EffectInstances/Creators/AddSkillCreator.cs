/*
 * Creates add-skill effect instances once the base creator reports the chosen targets. For each
 * target it clones the base skill named by the effect's skill id. Each clone is wrapped, together
 * with the added and removed callbacks, in an AddSkillInstance. The whole array is reported at
 * once through OnCreated.
 */
namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    using Minonix.Client.Battle.Effects.Animation;
    using Minonix.Client.Battle.Effects.Domain;
    using Minonix.Client.Battle.Effects.EffectInstances.Domain;
    using Minonix.Client.Battle.Targets;
    using Minonix.Client.Battle.Targets.Domain;
    using Minonix.Client.Battle.Unit;
	using Minonix.Client.Common;
	using Minonix.Core.Logger;
	using Minonix.Utils.Logger;
	using Motor.Model;
    using System.Collections.Generic;

    public sealed class AddSkillCreator : EffectInstanceCreator
	{
		public AddSkillCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager, Dictionary<int, 
			Skill> baseSkills, 
			System.Action<AddSkillInstance> skillAddedCallback, 
			System.Action<AddSkillInstance> skillRemovedCallback) :
			base(targetManager, battleField, effectAnimationManager)
		{
			_baseSkills = baseSkills;
			_skillAddedCallback = skillAddedCallback;
			_skillRemovedCallback = skillRemovedCallback;
		}

		protected override void Create()
		{
			// Creation finishes asynchronously: the target selection result arrives in
			// OnTargetsUpdated, which builds the instances.
			GetTargets();
		}

		protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
		{
			base.OnTargetsUpdated(selectedTargets);

			var skillId = ((AddSkillEffect)Effect).SkillId;
			var targets = selectedTargets.Targets;
			IEffectInstance[] instances = new IEffectInstance[targets.Count];
			for (int i = 0; i < selectedTargets.Targets.Count; i++)
			{
                Skill sourceSkill;
				// A missing skill id is logged and that target's slot stays null, but the array is
				// still passed on; the same id is looked up again for each target.
				if (!_baseSkills.TryGetValue(skillId, out sourceSkill))
				{
					LogService.Error(this, LogType.Effect, "Skill with id {0} not found", skillId);
					continue;
				}

				// Each target gets its own clone instead of the shared dictionary entry.
				var skill = sourceSkill.CloneJsonSimple();

				var parameters = new SkillParameters(EffectEvent, Effect, targets[i], skill, _skillAddedCallback, _skillRemovedCallback);
				instances[i] = new AddSkillInstance(parameters, EffectAnimationManager);
			}

			OnCreated(instances, selectedTargets);
		}

		/// <summary>
		/// Base skill templates keyed by skill id; this class only reads and clones them.
		/// </summary>
		private readonly Dictionary<int, Skill> _baseSkills;

		private readonly System.Action<AddSkillInstance> _skillAddedCallback;
		private readonly System.Action<AddSkillInstance> _skillRemovedCallback;
	}
}
