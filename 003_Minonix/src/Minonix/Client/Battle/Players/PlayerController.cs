/*
 * Manages one battle side's hand of up to five cards, its remaining deck, and the card charges
 * that follow its mana pool, keeping the charge sphere panel in step slot by slot. Init builds the
 * deck and hand from PlayerCards, computes the hand slot positions on the first call, registers
 * this controller with its battlefield side, then calls the OnInit hook. Drawing takes a card from
 * the deck and places it in the first empty hand slot. Matches, resolved cards and ShowCards each
 * refresh every card's charge from ManaPool. A card frees its slot through the OnCardDisappear
 * subscription, which Dispose also detaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Models;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Sounds;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model.Settings;
using Motor.Shared;
using Motor.Shared.Enums;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.Players
{
    /// <summary>
    /// Subclasses supply turn handling (PerformTurn, EndTurn) and cleanup (OnDispose), and may
    /// extend Init through OnInit.
    /// </summary>
    public abstract class PlayerController : IPlayerController, IDisposable
    {
        /// <summary>
        /// Raised only by EnableCards; the base class itself never sets IsEnabled back to true on
        /// hand cards.
        /// </summary>
        public event Action EnableCardsEvent;

        protected readonly CardManager CardManager;

        public PlayerContainer PlayerContainerView;

        /// <summary>
        /// Local positions of the five hand slots, computed on the first Init and reused by later
        /// Init calls, so the side mirroring comes from the side set in that first call.
        /// </summary>
        private Vector3[] _cardsPositions;

        /// <summary>
        /// Count of every card the player started with (field, hand and deck), shown as the total
        /// in the left side's deck counter.
        /// </summary>
        private int _totalDeckSize;

        [NotNull]
        public bool IsCardAdded { get; protected set; }

        [NotNull]
        public BaseCard[] HandCards { get; protected set; }

        public ManaPool ManaPool => PlayerContainerView.ManaPool;

        public ChargeSpherePanel ChargeSpherePanel => PlayerContainerView.ChargeSpherePanel;

        [NotNull]
        public List<GameCard> Deck { get; private set; }

        public BattleFieldSide BattleFieldSide { get; private set; }

        [NotNull]
        public GameChampion Champion { get; private set; }

        public bool HasCards
        {
            get { return HasCardsInHand || HasCardsInDeck; }
        }

        public bool HasCardsInHand
        {
            // Slots hold null when empty, so the hand counts as non-empty if any slot is filled.
            get { return Array.Exists(HandCards, card => card != null); }
        }

        public bool HasCardsInDeck
        {
            get { return Deck.Count > 0; }
        }

        [NotNull]
        public Vector3 CardUpPosition
        {
            get { return PlayerContainerView.CardUpPosition.position; }
            set { PlayerContainerView.CardUpPosition.position = value; }
        }

        [NotNull]
        public Vector3 CardDownPosition
        {
            get { return PlayerContainerView.CardDownPosition.position; }
            set { PlayerContainerView.CardDownPosition.position = value; }
        }

        private readonly List<ObjectId> _killedEnemyUnits = new List<ObjectId>();

        [NotNull]
        public List<ObjectId> KilledEnemyUnitsIds
        {
            get { return _killedEnemyUnits; }
        }

        public int KilledEnemyUnits
        {
            get { return _killedEnemyUnits.Count; }
        }

        /// <summary>
        /// Duplicate ids are ignored, so KilledEnemyUnits counts distinct units.
        /// </summary>
        public void AddKilledEnemyUnits(ObjectId id)
        {
            if (!_killedEnemyUnits.Contains(id))
            {
                _killedEnemyUnits.Add(id);
            }
        }

        public PlayerController([NotNull] CardManager cardManager)
        {
            CardManager = cardManager;
        }

        public abstract void PerformTurn();

        public abstract void EndTurn();

        /// <summary>
        /// HandCards is only assigned in Init, so Dispose assumes Init has run.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < HandCards.Length; i++)
            {
                if (HandCards[i] != null)
                {
                    // Unsubscribing before clearing the slot stops a later disappearance from
                    // calling back into this controller.
                    HandCards[i].OnCardDisappear -= OnCardDisappear;
                    HandCards[i] = null;
                }
            }

            OnDispose();
        }

        protected abstract void OnDispose();

        /// <summary>
        /// Must run before any member that reads HandCards, Deck or Champion, since they are
        /// assigned here.
        /// </summary>
        public void Init(bool isLeftSide, PlayerCards playerCards)
        {
            GameChampion champion = playerCards.Champion;
            GameUnit[] handUnits = playerCards.HandUnits;
            GameSpell[] handSpells = playerCards.HandSpells;
            GameUnit[] deckUnits = playerCards.DeckUnits;
            GameSpell[] deckSpells = playerCards.DeckSpells;
            GameUnit[] fieldUnits = playerCards.FieldUnits;

            BattleFieldSide = isLeftSide ? BattleFieldSide.Left : BattleFieldSide.Right;
            Champion = champion;

            // Five slots, matching the five positions and the ChargeSpherePanel.Init(5) call
            // below.
            HandCards = new BaseCard[5];

            // Null arrays count as zero, e.g. 2 field units, 3 hand cards and 15 deck cards give
            // 20.
            _totalDeckSize = (fieldUnits != null ? fieldUnits.Length : 0) +
                             (handUnits != null ? handUnits.Length : 0) +
                             (handSpells != null ? handSpells.Length : 0) + (deckUnits != null ? deckUnits.Length : 0) +
                             (deckSpells != null ? deckSpells.Length : 0);

            if (_cardsPositions == null)
            {
                _cardsPositions = new Vector3[5];

                if (ChargeSpherePanel != null)
                {
                    ChargeSpherePanel.Init(5);
                }

                for (int i = 0; i < _cardsPositions.Length; i++)
                {
                    // Each sphere takes only the x of its slot, so spheres line up under the
                    // cards.
                    _cardsPositions[i] = GetCardPosition(i);
                    if (ChargeSpherePanel != null)
                    {
                        ChargeSpherePanel.SetPosition(i, new Vector3(_cardsPositions[i].x, 0f, 0f));
                    }
                }
            }

            // The deck is rebuilt on every Init, and null entries are skipped, so Deck never holds
            // null.
            Deck = new List<GameCard>();

            if (deckUnits != null)
            {
                foreach(GameUnit unit in deckUnits)
                {
                    if (unit != null)
                    {
                        Deck.Add(new GameCard(unit));
                    }
                }
            }

            if (deckSpells != null)
            {
                foreach (GameSpell spell in deckSpells)
                {
                    if (spell != null)
                    {
                        Deck.Add(new GameCard(spell));
                    }
                }
            }

            // Hand cards are created without the appear animation; if more than five are given,
            // CreateHandCard returns null and the extras are dropped.
            if (handUnits != null)
            {
                foreach (GameUnit unit in handUnits)
                {
                    if (unit != null)
                    {
                        CreateHandCard(false, new GameCard(unit));
                    }
                }
            }

            if (handSpells != null)
            {
                foreach (GameSpell spell in handSpells)
                {
                    if (spell != null)
                    {
                        CreateHandCard(false, new GameCard(spell));
                    }
                }
            }

            // Only the right side's mana is set from the champion's stats here.
            if (!isLeftSide)
            {
                var userStatsInfo = champion.StatsInfo;
                ManaPool.SetMana(ColorType.Blue, userStatsInfo.Water);
                ManaPool.SetMana(ColorType.Green, userStatsInfo.Earth);
                ManaPool.SetMana(ColorType.Red, userStatsInfo.Fire);
                ManaPool.SetMana(ColorType.Yellow, userStatsInfo.Wind);
            }

            // Registers this controller as the player of its side's model so the battlefield can
            // reach it.
            BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide).Player = this;

            // Called last so overrides see the deck, hand and side already set up.
            OnInit(playerCards);
        }

        public void DeselectCards()
        {
        }

        public virtual void ShowCards()
        {
            // Cards and spheres are shown only while this controller is the current player.
            if (BattleGame.Instance.CurrentPlayer != this)
                return;

            for (int i = 0; i < HandCards.Length; i++)
            {
                BaseCard card = HandCards[i];

                if (card != null)
                {
                    card.SetCharge(ManaPool.GetAmount(card.GameCard.Color));
                    card.Show();

                    if (ChargeSpherePanel != null)
                    {
                        ChargeSpherePanel.SetValue(i, card.Counter, false);
                    }
                }

                // A sphere is hidden for an empty slot or for a card that is already resolved.
                if (ChargeSpherePanel != null)
                {
                    if (card != null && !card.IsResolved)
                    {
                        ChargeSpherePanel.Show(i, card.Counter, card.GameCard.Color);
                    }
                    else
                    {
                        ChargeSpherePanel.Hide(i);
                    }
                }
            }
        }

        public void HideCards()
        {
            for (int i = 0; i < HandCards.Length; i++)
            {
                BaseCard card = HandCards[i];

                if (card != null)
                {
                    card.Hide();
                }

                if (ChargeSpherePanel != null)
                {
                    ChargeSpherePanel.Hide(i);
                }
            }
        }

        public void SlideDownCards()
        {
            // Cards are disabled before sliding so they cannot be used while moving.
            DisableCards();

            for (int i = 0; i < HandCards.Length; i++)
            {
                if (HandCards[i] != null)
                {
                    HandCards[i].SlideDown();
                }
            }
        }

        /// <summary>
        /// Only raises EnableCardsEvent; listeners decide what enabling means.
        /// </summary>
        public virtual void EnableCards()
        {
            if (EnableCardsEvent != null)
            {
                EnableCardsEvent();
            }
        }

        public void DisableCards()
        {
            for (int i = 0; i < HandCards.Length; i++)
            {
                if (HandCards[i] != null)
                {
                    HandCards[i].IsEnabled = false;
                }
            }
        }

        public virtual void DrawCard(bool withApear = true)
        {
            OnDrawCard(withApear);
        }

        public virtual void SwapStone(GridPosition src, GridPosition dest)
        {
            BattleGame.Instance.SwapStones(src, dest);
        }

        public virtual void SelectStone(GridPosition pos)
        {
            BattleGame.Instance.SelectStone(pos);
        }

        public virtual void ActiveStoneBoard(bool active)
        {
        }

        public virtual void ApplicationPause(bool pauseStatus)
        {
        }

        protected void OnDrawCard(bool withApear)
        {
            // With an empty deck nothing is drawn and the deck counter is left unchanged.
            if (Deck.Count == 0)
            {
                LogService.Log(this, LogType.Game, "Deck of player {0} has no cards", BattleFieldSide);
                return;
            }

            SetCards(withApear);
            if (BattleFieldSide == BattleFieldSide.Left)
            {
                // The counter shows remaining over starting size, e.g. 12 of 20.
                BattleGame.Instance.View.TopPanel.SetDeckCardsCount(Deck.Count, _totalDeckSize);
            }
        }

        protected virtual void OnInit(PlayerCards playerCards)
        { }

        private void SetCards(bool withApear)
        {
            // A full hand draws nothing and leaves the deck untouched.
            if (!Array.Exists(HandCards, c => c == null))
            {
                return;
            }

            GameCard gameCard;
            // In tutorial modes the draw is fixed to the first deck card; && binds tighter than
            // ||, so each mode has its own condition.
            if (App.Instance.Mode == AppMode.MissionTest && App.Instance.MissionTestResponse.IsTutorialMode ||
                App.Instance.Mode == AppMode.Online && !App.Instance.UserInfo.BaseTutorialCompleted)
            {
                gameCard = Deck[0];
            }
            else
            {
                // The weighted roll is used only when the deck still holds both units and spells.
                if (Deck.Exists(c => c.Type == GameCardType.Unit) && Deck.Exists(c => c.Type == GameCardType.Spell))
                {
                    int unitCount = HandCards.Count(c => c != null && c.GameCard.Type == GameCardType.Unit);
                    int spellCount = HandCards.Count(c => c != null && c.GameCard.Type == GameCardType.Spell);
                    // valueX is units minus spells in hand, e.g. 3 units and 1 spell give 2, which
                    // selects the CardDropChance whose ValueX is 2.
                    int valueX = unitCount - spellCount;

                    CardDropChance dropChance =
                        BattleGame.Instance.Settings.GameSettings.CardDropChances.Find(chance => chance.ValueX == valueX);
                    // With no matching entry the unit chance defaults to 50.
                    int unitChance = dropChance?.UnitChance ?? 50;
                    int random = BattleRandom.Instance.Next(0, 100);
                    // A unit is chosen when the roll is below the unit chance, e.g. a unit chance
                    // of 30 picks a unit on rolls 0 to 29.
                    GameCardType cardType = random < unitChance ? GameCardType.Unit : GameCardType.Spell;
                    GameCard[] cards = Deck.Where(c => c.Type == cardType).ToArray();
                    // The filtered array cannot be empty because both types were checked to exist.
                    gameCard = cards[BattleRandom.Instance.Next(0, cards.Length)];

                    string dropFormat;

                    if (dropChance != null)
                    {
                        dropFormat = string.Format("{{ x: {0}, unit chance: {1}, spell chance: {2} }}", dropChance.ValueX,
                            dropChance.UnitChance, dropChance.SpellChance);
                    }
                    else
                    {
                        dropFormat = "not found in design model";
                    }
                    LogService.Log(this, LogType.Game, "DRAW CARD | x = {0}; drop chance {1}; is unit: {2} (0..99 random value) < {3} (unit chance), card type: {4}",
                        valueX, dropFormat, random, unitChance, cardType);
                }
                else
                {
                    // When only one type remains, any deck card is picked at random.
                    gameCard = Deck[BattleRandom.Instance.Next(0, Deck.Count)];
                    LogService.Log(this, LogType.Game, "DRAW CARD | deck contains single card type - {0}", gameCard.Type);
                }
            }

            BaseCard baseCard = CreateHandCard(withApear, gameCard);
            // The card leaves the deck only if a hand slot took it.
            if (baseCard != null)
            {
                Deck.Remove(gameCard);
            }
        }

        /// <summary>
        /// Fills the first empty slot and returns the new card, or null when all five slots are
        /// taken.
        /// </summary>
        public BaseCard CreateHandCard(bool withApear, GameCard gameCard)
        {
            for (int i = 0; i < HandCards.Length; i++)
            {
                BaseCard card = HandCards[i];
                if (HandCards[i] == null)
                {
                    card = PlayerContainerView.CreateCard(gameCard.Type);
                    card.Transform.parent = PlayerContainerView.CardsPosition;
                    card.Transform.localPosition = _cardsPositions[i];
                    // Hand cards are shown at half scale.
                    card.Transform.localScale = Vector3.one * 0.5f;
                    card.Init(gameCard, this);

                    if (withApear)
                    {
                        card.Appear(BattleFieldSide);
                    }

                    // A new card starts charged with the current mana of its color.
                    card.SetCharge(ManaPool.GetAmount(card.GameCard.Color));

                    if (ChargeSpherePanel != null)
                    {
                        ChargeSpherePanel.SetValue(i, card.Counter, false);
                    }

                    HandCards[i] = card;

                    // Frees this slot when the card disappears, see OnCardDisappear.
                    card.OnCardDisappear += OnCardDisappear;

                    return card;
                }
            }

            return null;
        }

        private void OnCardDisappear(BaseCard baseCard)
        {
            // The handler detaches itself, so each card frees its slot at most once.
            baseCard.OnCardDisappear -= OnCardDisappear;
            int index = Array.IndexOf(HandCards, baseCard);
            if (index >= 0)
            {
                HandCards[index] = null;
            }
        }

        /// <summary>
        /// Matches of a color with no ColorType are ignored.
        /// </summary>
        public void ProcessMatch(Match match, bool isBase)
        {
            var colorType = match.Color.GetColorType();
            if (colorType == null)
            {
                return;
            }

            // A base match adds its element count to the color's buffer, e.g. 4 for four stones;
            // any other match adds 1.
            ManaPool.ChangeBuffer(colorType.Value, isBase ? match.ElementCount : 1);

            for (int i = 0; i < HandCards.Length; i++)
            {
                BaseCard card = HandCards[i];
                // Only cards of the matched color are recharged.
                if (card == null || card.GameCard.Color != colorType) continue;

                if (BattleFieldSide == BattleFieldSide.Left)
                {
                    // The charge effect starts at the middle stone, e.g. index 2 for a five-stone
                    // match, and is shown only for the left side.
                    int index = match.Stones.Length / 2;
                    BattleGame.Instance.View.CreateChargeTravelerToSpells(card.GameCard.Color, match.Stones[index].Position);
                }

                // The charge is read after the buffer change above, so it includes this match.
                card.SetCharge(ManaPool.GetAmount(HandCards[i].GameCard.Color));

                if (ChargeSpherePanel != null)
                {
                    ChargeSpherePanel.SetValue(i, card.Counter, false);
                }
            }
        }

        public void PlayTurnSound()
        {
            // The turn sound is skipped while reconnecting.
            if (!BattleGame.Instance.Reconnect)
            {
                SoundController.Instance.PlayOneShot(AudioStatics.Turn);
            }
        }

        private Vector3 GetCardPosition(int index)
        {
            // Slots are 2.5 apart around the centre: index 0 gives x -5, y -0.25, z 0.5; index 2
            // gives the origin; index 4 gives x 5.
            float x = -2.5f * (2 - index);
            float y = -Mathf.Abs(x) * 0.05f;
            float z = -y * 2f;

            if (BattleFieldSide == BattleFieldSide.Right)
            {
                // The right side mirrors slots along x, so its slot 0 sits at x 5.
                x = -x;
            }

            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Pays the card's cost from the pool, then refreshes every card, since spent mana lowers
        /// the charge of all cards of that color.
        /// </summary>
        public void OnCardResolved(ColorType colorType, int manaCost)
        {
            ManaPool.ChangeMana(colorType, -manaCost);

            for (int i = 0; i < HandCards.Length; i++)
            {
                BaseCard card = HandCards[i];
                if (card != null)
                {
                    card.SetCharge(ManaPool.GetAmount(card.GameCard.Color));

                    if (ChargeSpherePanel != null)
                    {
                        ChargeSpherePanel.SetValue(i, card.Counter, false);
                    }
                }
            }
        }

        public virtual void DiscardActiveCards()
        { }

        public bool InPvp { get; protected set; }

        public int UserRank { get; protected set; }

        public string UserName { get; protected set; }

        /// <summary>
        /// Marks the player as in PvP and stores the name and rank shown for it.
        /// </summary>
        public void InitUserStatsForPvp(string userName, int userRank)
        {
            InPvp = true;
            UserName = userName;
            UserRank = userRank;
        }
    }
}
