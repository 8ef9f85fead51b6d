/*
 * Battle-log record of a unit card resolving on one side, holding that card.
 */
using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.BattleLog.Events.Models
{
	public class UnitResolvedEventModel : BaseEventModel
	{
		public readonly UnitCard UnitCard;

		public UnitResolvedEventModel(BattleFieldSide side, UnitCard unitCard)
			: base(side)
		{
			UnitCard = unitCard;
		}
	}
}
