/*
 * Returns the opposite side: Left gives Right, and any other value gives Left.
 */
namespace Minonix.Client.Battle.Type
{
	public static class BattleFieldSideExt
	{
		public static BattleFieldSide GetOpponentSide(this BattleFieldSide side)
		{
			if (side == BattleFieldSide.Left) 
				return BattleFieldSide.Right;

			return BattleFieldSide.Left;
		}
	}
}
