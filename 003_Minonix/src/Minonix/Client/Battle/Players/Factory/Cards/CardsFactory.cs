/*
 * Shared base for the battle card factories: GetCards chooses the side, and each subclass supplies
 * how that side's cards are built.
 */
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Statistics.Signals;

namespace Minonix.Client.Battle.Players.Factory.Cards
{
    public abstract class CardsFactory : ICardsFactory
    {
        protected readonly IApp App;
        protected readonly ISettings Settings;
        protected SendStatisticEventSignal SendStatisticEventSignal;

        public CardsFactory(IApp app, SendStatisticEventSignal sendStatisticEventSignal)
        {
            App = app;
            Settings = app.Settings;
            SendStatisticEventSignal = sendStatisticEventSignal;
        }

        public PlayerCards GetCards(BattleFieldSide battleFieldSide)
        {
            PlayerCards playerCards = null;

            // Left means the local player; every other side value is treated as the opponent.
            if (battleFieldSide == BattleFieldSide.Left)
            {
                playerCards = GetPlayerCards();
            }
            else
            {
                playerCards = GetOpponentPlayerCards();
            }

            return playerCards;
        }
        
        /// <summary>
        /// Whatever a subclass returns, including the campaign factory's null when there is no
        /// mission, GetCards passes on unchanged.
        /// </summary>
        protected abstract PlayerCards GetPlayerCards();
        protected abstract PlayerCards GetOpponentPlayerCards();
    }
}
