namespace Minonix.Client.Battle.Targets.Selectors
{
	using System.Collections.Generic;
	using Minonix.Client.Battle.Targets.Domain;
	using Minonix.Client.Battle.Unit;
	using Minonix.Client.Core;
	using global::Battle.Targets.Domain;
	using Motor.Shared.Enums;

	public sealed class TargetAmountSelector : TargetSelector
	{
		public TargetAmountSelector(IBattleField battleField)
			: base(battleField)
		{
		}

		/// <summary>
		/// Runs after the other selectors have filled the list, so it only narrows targets already
		/// gathered and never adds new ones.
		/// </summary>
		public override void FillTargets(TargetSettings settings, TargetAdditionalInfo targetAdditionalInfo, List<IUnitController> targets)
		{
			if (settings.ExceptHolder)
			{
				targets.Remove(targetAdditionalInfo.Holder);
			}

			// With OnlyOne, a single target is drawn with the battle's random source; an empty
			// list stays empty, and a special target is left to TargetManager's narrowing instead.
			if (settings.TargetAmount == TargetAmountType.Random &&
				targets.Count > 0 && targetAdditionalInfo.SpecialTarget == null)
			{
				IUnitController selectedTarget = targets[BattleRandom.Instance.Next(0, targets.Count)];
				targets.Clear();
				targets.Add(selectedTarget);
			}
		}

		/// <summary>
		/// Random kinds other than OnlyOne are accepted here but only ExceptHolder is applied to
		/// them in this class.
		/// </summary>
		public override bool CouldSelect(TargetSettings settings)
		{
			return settings.TargetAmount == TargetAmountType.Random ||
			       settings.TargetAmount == TargetAmountType.Random ||
			       settings.TargetAmount == TargetAmountType.RandomWithoutMiss ||
			       settings.TargetAmount == TargetAmountType.RandomWithoutMissAndInvisible;
		}
	}
}
