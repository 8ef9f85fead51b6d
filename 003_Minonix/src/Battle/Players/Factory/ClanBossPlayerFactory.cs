/*
 * Supplies the opponent controller for battles built by this factory. The opponent side gets a
 * ClanBossPlayerController that uses the shared card manager and is shown in the given container,
 * while every other controller comes from the PlayerFactory base.
 */
using Minonix.Client.Battle;
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Players.Factory;

namespace Battle.Players.Factory
{
	public class ClanBossPlayerFactory : PlayerFactory
	{
		public ClanBossPlayerFactory(BaseBattleSettings battleSettings, CardManager cardManager) : base(battleSettings, cardManager)
		{
		}

		public override IPlayerController GetOpponentPlayerController(PlayerContainer opponentContainer)
		{
			PlayerController opponentController = new ClanBossPlayerController(CardManager)
			{
				PlayerContainerView = opponentContainer
			};

			return opponentController;
		}
	}
}
