/*
 * Abstract base for target selectors. It stores the constructor's battlefield for subclasses,
 * which implement CouldSelect to say whether the settings apply and FillTargets to edit a shared
 * target list.
 */
namespace Minonix.Client.Battle.Targets.Selectors
{
	using System.Collections.Generic;
	using Minonix.Client.Battle.Unit;
	using Minonix.Client.Battle.Targets.Domain;
	using global::Battle.Targets.Domain;

	public abstract class TargetSelector : ITargetSelector
	{
		protected readonly IBattleField BattleField;

		public TargetSelector(IBattleField battleField)
		{
			BattleField = battleField;
		}

		public abstract void FillTargets(TargetSettings settings, TargetAdditionalInfo targetAdditionalInfo, List<IUnitController> targets);

		public abstract bool CouldSelect(TargetSettings settings);
	}
}
