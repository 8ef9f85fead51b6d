/*
 * Controls one player's side in battle: hand, deck, mana pool and charge panel, turn start and
 * end, drawing and showing cards, stone board matches and swaps, and kill and PvP statistics. Init
 * sets the side and the player's cards.
 */
using System;
using System.Collections.Generic;

using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common.Models;

using Motor.Shared;
using Motor.Shared.Enums;

using UnityEngine;

namespace Minonix.Client.Battle.Players
{
    public interface IPlayerController : IDisposable
    {
        event Action EnableCardsEvent;

        bool IsCardAdded { get; }

        BaseCard[] HandCards { get; }

        ManaPool ManaPool { get; }

        ChargeSpherePanel ChargeSpherePanel { get; }

        List<GameCard> Deck { get; }

        BattleFieldSide BattleFieldSide { get; }

        GameChampion Champion { get; }

        /// <summary>
        /// Holds the ids of killed enemy units; KilledEnemyUnits is a separate count.
        /// </summary>
        List<ObjectId> KilledEnemyUnitsIds { get; }

        int KilledEnemyUnits { get; }

        bool HasCards { get; }

        bool HasCardsInHand { get; }

        bool HasCardsInDeck { get; }

        Vector3 CardUpPosition { get; set; }

        Vector3 CardDownPosition { get; set; }

        void PerformTurn();

        void EndTurn();

        void Init(bool isLeftSide, PlayerCards playerCards);

        void AddKilledEnemyUnits(ObjectId id);

        void DeselectCards();

        void ShowCards();

        void HideCards();

        void SlideDownCards();

        void EnableCards();

        void DisableCards();

        /// <summary>
        /// withApear defaults to true; CreateHandCard takes the same flag plus the card to build.
        /// </summary>
        void DrawCard(bool withApear = true);

        void ProcessMatch(Match match, bool isBase);

        /// <summary>
        /// Receives the color and mana cost of a resolved card.
        /// </summary>
        void OnCardResolved(ColorType colorType, int manaCost);

        void DiscardActiveCards();

        bool InPvp { get; }

        int UserRank { get; }

        string UserName { get; }

        /// <summary>
        /// Sets the name and rank read back through UserName and UserRank.
        /// </summary>
        void InitUserStatsForPvp(string userName, int userRank);

        void ActiveStoneBoard(bool active);

        void ApplicationPause(bool pauseStatus);

        void SwapStone(GridPosition src, GridPosition dest);

        BaseCard CreateHandCard(bool withApear, GameCard gameCard);
    }
}
