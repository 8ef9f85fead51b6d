/*
 * Plays a computer-controlled player's turn. After a two-second pause it collects the charged
 * cards in hand and plays them one at a time until a per-turn count of resolved cards is reached,
 * then makes one stone swap. Card play is chained through events: each thrown card calls back into
 * OnCardDisappear, which calls ResolveNextCard, so the chain moves on only after the previous card
 * is gone. The swap is either a scripted tutorial move or a MovesFinder result, filtered by a
 * match-size cap and ranked by colour weights.
 */
using Minonix.Client.Battle.AI;
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Motor.Model;
using Motor.Shared.Enums;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle.Game;
using UnityEngine;

namespace Minonix.Client.Battle.Players
{
    public class AiPlayerController : PlayerController
    {
        private AISettings _aISettings;

        private MovesFinder _stoneBoardMovesFinder;
        private List<BaseCard> _readyCards;
        /// <summary>
        /// Per-turn chain state, reset in OnPerformTurn: the index of the card being tried, how
        /// many actually resolved, and the cap on resolved cards.
        /// </summary>
        private int _resolvedCardsCount, _currentCard, _maxCardsCount;
        /// <summary>
        /// Counts scripted tutorial swaps already made. It only increases, so each scripted swap is
        /// played once by this controller.
        /// </summary>
        private int _tutorStep;

        /// <summary>
        /// Smallest chain the board accepts; it builds the moves finder and is the floor for the
        /// match-size cap.
        /// </summary>
        private readonly int MinChainLen;

        public AiPlayerController(CardManager cardManager)
            : base(cardManager)
        {
            var view = BattleGame.Instance.View;

            MinChainLen = view.StoneBoardView.MinChainLen;

            _stoneBoardMovesFinder = new MovesFinder(MinChainLen);
        }

        /// <summary>
        /// AI limits come from AiPlayerCards; any other card set, or null settings, gets the
        /// defaults below.
        /// </summary>
        protected override void OnInit(PlayerCards playerCards)
        {
            AISettings aiSettings = null;
            var aiPlayerCards = playerCards as AiPlayerCards;
            if (aiPlayerCards != null)
            {
                aiSettings = aiPlayerCards.AiSettings;
            }

            _aISettings = aiSettings ?? new AISettings
            {
                BestColorMatch = 100,
                MaxCardsPerTurn = 5,
                MaxStonesInMatch = 7
            };
        }

        public override void PerformTurn()
        {
            PlayerContainerView.ManaPool.Show();
            ShowCards();
            DisableCards();
            PlayerContainerView.StartCoroutine(OnPerformTurn());
        }

        /// <summary>
        /// The withApear flag is ignored; AI draws always pass false.
        /// </summary>
        public override void DrawCard(bool withApear)
        {
            OnDrawCard(false);
        }

        private IEnumerator OnPerformTurn()
        {
            // The ready list is built after this wait, so it reflects cards charged by then.
            yield return new WaitForSeconds(2f);

            _readyCards = new List<BaseCard>();
            for (int i = 0; i < HandCards.Length; i++)
            {
                if (HandCards[i] != null && HandCards[i].IsCharged)
                {
                    _readyCards.Add(HandCards[i]);
                }
            }

            // Descending by card Type, so cards with the higher Type value are tried first.
            _readyCards.Sort((c1, c2) => c2.GameCard.Type.CompareTo(c1.GameCard.Type));

            _maxCardsCount = _aISettings == null ? HandCards.Length : _aISettings.MaxCardsPerTurn;
            _resolvedCardsCount = 0;
            // Starting at -1 lets the first ResolveNextCard step to index 0.
            _currentCard = -1;
            ResolveNextCard();
        }

        public override void EndTurn()
        {
            PlayerContainerView.ManaPool.Hide(0.3f);
            HideCards();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Tries the next ready card. Its charge is recomputed from the current mana of the card's
        /// colour, since earlier cards this turn may have changed the pool. A usable card is thrown
        /// and the chain waits for its disappear or hide event; an unusable one advances at once
        /// through OnCardDisappear. When the list runs out or enough cards resolved, Finish makes
        /// the swap.
        /// </summary>
        protected virtual void ResolveNextCard()
        {
            _currentCard++;
            if (_resolvedCardsCount < _maxCardsCount && _readyCards.Count > _currentCard)
            {
                var card = _readyCards[_currentCard];
                card.SetCharge(PlayerContainerView.ManaPool.GetAmount(card.GameCard.Color));
                if (card.IsCharged && CardManager.CanUseCard(card))
                {
                    card.OnCardDisappear += OnCardDisappear;
                    card.CardHideEvent += OnCardDisappear;
                    card.ThrowCard();
                }
                else
                {
                    OnCardDisappear(card);
                }
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Makes one swap per turn: the scripted tutorial move when one is due, otherwise a
        /// searched move.
        /// </summary>
        protected virtual void Finish()
        {
            bool stimTutorialDone = SwapStonesTutorial();

            if (!stimTutorialDone)
            {
                SwapStones();
            }
        }

        /// <summary>
        /// Example: with MinChainLen 3 and MaxStonesInMatch 7, a move making an 8-stone match is
        /// dropped unless every move is larger than 7. Survivors are sorted largest first, so both
        /// the weighted and the random choice draw from size-ordered moves. No swap is made when
        /// the finder returns no moves.
        /// </summary>
        protected void SwapStones()
        {
            var matches = _stoneBoardMovesFinder.Find(BattleGame.Instance.StoneBoardController.Model.Stones);
            var maxMatch = _aISettings == null ? int.MaxValue : _aISettings.MaxStonesInMatch;
            // A cap below the minimum chain would reject every legal move, so it is raised; for
            // example a setting of 2 becomes 3 when MinChainLen is 3.
            if (maxMatch < MinChainLen)
            {
                maxMatch = MinChainLen;
            }
            var goodMatches = new List<Match>();
            foreach (var match in matches)
            {
                var m = new Match(match);
                if (m.Count <= maxMatch)
                {
                    goodMatches.Add(m);
                }
            }

            // When every move exceeds the cap, any legal move is still better than none.
            if (goodMatches.Count == 0)
            {
                foreach (var match in matches)
                {
                    goodMatches.Add(new Match(match));
                }
            }
            if (goodMatches.Count == 0)
            {
                return;
            }

            goodMatches.Sort((m1, m2) => m2.Count.CompareTo(m1.Count));

            Match move;
            // BestColorMatch works as a percentage threshold. With the default of 100, every roll
            // from 1 to 100 takes the weighted choice, while lower values leave room for a random
            // move.
            if (_aISettings == null || BattleRandom.Instance.Next(1, 100) <= _aISettings.BestColorMatch)
            {
                move = FindBestMove(goodMatches);
            }
            else
            {
                // The list is never empty here, so the random index is always valid.
                move = goodMatches[BattleRandom.Instance.Next(0, goodMatches.Count)];
            }
            
            SwapStone(move.Position1, move.Position2);
        }

        /// <summary>
        /// Returns true when it made a scripted swap. Scripted swaps run only in online mode while
        /// the first or second mission tutorial is incomplete. They play two or three fixed swaps
        /// in step order, and once the steps run out it returns false and the normal search
        /// resumes.
        /// </summary>
        private bool SwapStonesTutorial()
        {
            if (App.Instance.Mode == AppMode.Online)
            {
                if (!App.Instance.UserInfo.IsTutorialComplete(TutorialGroup.StartFirstMission))
                {
                    if (_tutorStep == 0)
                    {
                        SwapStone(new GridPosition(2, 3), new GridPosition(2, 4));
                        _tutorStep++;
                        return true;
                    }
                    if (_tutorStep == 1)
                    {
                        SwapStone(new GridPosition(1, 7), new GridPosition(2, 7));
                        _tutorStep++;
                        return true;
                    }
                }
                else if (!App.Instance.UserInfo.IsTutorialComplete(TutorialGroup.StartSecondMission))
                {
                    if (_tutorStep == 0)
                    {
                        SwapStone(new GridPosition(2, 6), new GridPosition(2, 7));
                        _tutorStep++;
                        return true;
                    }
                    if (_tutorStep == 1)
                    {
                        SwapStone(new GridPosition(4, 1), new GridPosition(4, 2));
                        _tutorStep++;
                        return true;
                    }
                    if (_tutorStep == 2)
                    {
                        SwapStone(new GridPosition(0, 5), new GridPosition(1, 5));
                        _tutorStep++;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Handles both events of a card. Unsubscribing from both first means a card that raises
        /// both still advances the chain only once. Only resolved cards count toward the per-turn
        /// cap.
        /// </summary>
        private void OnCardDisappear(BaseCard baseCard)
        {
            baseCard.OnCardDisappear -= OnCardDisappear;
            baseCard.CardHideEvent -= OnCardDisappear;
            if (baseCard.IsResolved)
            {
                _resolvedCardsCount++;
            }

            ResolveNextCard();
        }

        /// <summary>
        /// Ranks colours and returns the largest match of the best-ranked colour that has a match,
        /// else the largest match overall. Each non-frozen guardian adds 10 to its colour. Each
        /// uncharged hand card adds 15 if it has a unit and a guardian slot is free, otherwise 3.
        /// Example: two red guardians give 20 and one uncharged blue unit card with a free slot
        /// gives 15, so a red match wins if one exists, then blue.
        /// </summary>
        private Match FindBestMove(List<Match> matches)
        {
            if (matches.Count == 0)
            {
                return null;
            }

            Match move = null;

            var unitsOnFieldCount =
                BattleGame.Instance.BattleField.GetUnits(UnitTargetType.Guardian, BattleFieldSide).Count;
            // Free guardian slots out of three per side; unit cards get the higher weight only
            // while this is above zero.
            var availableCount = 3 - unitsOnFieldCount;


            var weights = new Dictionary<ColorType, ColorWeight>();
            var sideUnits = BattleGame.Instance.BattleField.GetUnits(UnitTargetType.Guardian, BattleFieldSide);
            for (int i = 0; i < sideUnits.Count; i++)
            {
                var sideUnit = sideUnits[i];
                var sideUnitModel = sideUnit.Model;
                if (sideUnitModel.IsFrozen)
                {
                    continue;
                }
                if (!weights.ContainsKey(sideUnitModel.GameUnit.Color))
                {
                    weights.Add(sideUnitModel.GameUnit.Color, new ColorWeight(sideUnitModel.GameUnit.Color));
                }
                weights[sideUnitModel.GameUnit.Color].Weight += 10;
            }
            foreach (var card in HandCards)
            {
                // Only uncharged cards add weight, so colours whose cards still need charge rank
                // higher.
                if (card == null || card.IsCharged)
                {
                    continue;
                }
                if (!weights.ContainsKey(card.GameCard.Color))
                {
                    weights.Add(card.GameCard.Color, new ColorWeight(card.GameCard.Color));
                }
                if (card.GameCard.Unit != null && availableCount > 0)
                {
                    weights[card.GameCard.Color].Weight += 15;
                }
                else
                {
                    weights[card.GameCard.Color].Weight += 3;
                }
            }
            

            var orderedWeights = new List<ColorWeight>(weights.Values);
            orderedWeights.Sort((w1, w2) => w2.Weight.CompareTo(w1.Weight));


            for (int i = 0; i < orderedWeights.Count; i++)
            {
                var weight = orderedWeights[i];
                // matches is already sorted by size, so the first hit is that colour's largest
                // match.
                foreach (var match in matches)
                {
                    if(weight.Color != match.Color)
                    {
                        continue;
                    }
                    move = match;
                    break;
                }
                if (move != null)
                {
                    break;
                }
            }

            if (move == null)
            {
                move = matches[0];
            }
            return move;
        }

        /// <summary>
        /// Reduces a MoveResult to the first colour/count entry of its matches plus the two swapped
        /// positions; further entries are not read.
        /// </summary>
        private class Match
        {
            public Match(MoveResult moveResult)
            {
                var enumerator = moveResult.matches.GetEnumerator();
                enumerator.MoveNext();
                var match = enumerator.Current;

                Color = (ColorType)match.Key;
                Count = match.Value;
                Position1 = moveResult.position1;
                Position2 = moveResult.position2;
            }

            public ColorType Color { get; private set; }
            public int Count { get; private set; }
            public GridPosition Position1 { get; private set; }
            public GridPosition Position2 { get; private set; }
        }

        private class ColorWeight
        {
            public ColorWeight(ColorType color)
            {
                Color = color;
            }

            public ColorType Color { get; private set; }
            public int Weight { get; set; }
        }
    }
}
