/*
 * Base for battle-log event models; it stores the battlefield side given at construction and
 * exposes it read-only.
 */
using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.BattleLog.Events.Models
{
	public abstract class BaseEventModel : IEventModel
	{
		private readonly BattleFieldSide _side;

		protected BaseEventModel(BattleFieldSide side)
		{
			_side = side;
		}

		public BattleFieldSide Side
		{
			get { return _side; }
		}
	}
}
