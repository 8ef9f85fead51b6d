/*
 * Drives one side of a battle: it keeps a hand of fixed card slots filled from a deck list,
 * charges those cards from the side's mana pool, and mirrors each slot's charge on the sphere
 * panel. Init must run first, because it creates the slot array, the deck and the starting hand
 * that the other methods walk. Drawing, combo processing and ChargeCards all end by recharging
 * cards from ManaPool amounts. The CPU coroutine walks the hand card by card. For each card it
 * either hands the card's colour to the sphere field's buffer processing or plays a board swap
 * chosen by FindBestMove.
 */
namespace Minonix.Client.Battle
{
    using Minonix.Client.Battle.AI;
    using Minonix.Client.Battle.Models;
    using Minonix.Client.Battle.SphereField.Models;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Core;
    using Minonix.Common.Constants;
    using Minonix.Common.Models;
    using Minonix.Common.Types;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

	[AddComponentMenu("Minonix/Battle/Player")]
    public class Player:MonoBehaviour
    {
        #region Fields
        /// <summary>
        /// Number of hand slots. Init sizes _cards, _cardsPositions and the sphere panel from it,
        /// and GetCardPosition centres the fan on it.
        /// </summary>
        [SpaceAttribute(10f)]
        [SerializeField]
        private int _cardsCount = 5;

        [SerializeField]
        private float _cardSize = 0.6f;

        /// <summary>
        /// Horizontal gap between neighbouring slots. GetCardPosition combines it with the height
        /// and depth factors below.
        /// </summary>
        [SerializeField]
        private float _cardsWidth = 2f;

        [SerializeField]
        private float _cardsHeightDiff = 1f;

        [SerializeField]
        private float _cardsDepthDiff = - 1f;

        [SpaceAttribute(10f)]
        [SerializeField]
        private SpellCard _spellCardPrefab;

        [SerializeField]
        private UnitCard _unitCardPrefab;

        [SerializeField]
        private Transform _cardsPosition;

        [SerializeField]
        private Transform _cardUpPosition;

        [SerializeField]
        private Transform _cardDownPosition;

        [SerializeField]
        private ChargeSpherePanel _chargeSpherePanel;

        [SerializeField]
        private ManaPool _manaPool;

        private bool _isCardAdded;

        /// <summary>
        /// Local slot positions under _cardsPosition, indexed the same as _cards.
        /// </summary>
        private Vector3[] _cardsPositions;

        /// <summary>
        /// Hand slots. A null entry is an empty slot that CreateHandCard fills, and a card's index
        /// here is also its index on the sphere panel.
        /// </summary>
        private BaseCard[] _cards;

        public GameUnit[] ActiveUnits;

        /// <summary>
        /// Contains units names
        /// </summary>
        private readonly List<string> _killedEnemyUnits = new List<string>();

        public readonly List<int> UsedSpells = new List<int>();

        /// <summary>
        /// Distinct factions recorded through AddUsedFaction; a repeated faction is not added
        /// again.
        /// </summary>
        private readonly List<ColorType> UsedFactions = new List<ColorType>();

        /// <summary>
        /// Sum of the lengths of the five Init arrays, with a null array counted as zero. It is
        /// shown as the total next to the remaining deck count.
        /// </summary>
        private int _totalDeckSize;
        private int _tutorStep;
        #endregion

        /// <summary>
        /// Occurs when [on add card].
        /// </summary>
        public event System.Action OnAddCard;

        public ManaPool ManaPool
        {
            get { return _manaPool; }
        }

        public bool IsCardAdded
        {
            get { return _isCardAdded; }
            set { _isCardAdded = value; }
        }

        public void AddUsedFaction(ColorType faction)
        {
            if (!UsedFactions.Contains(faction))
                UsedFactions.Add(faction);
        }

        /// <summary>
        /// Returns the faction only when exactly one distinct faction has been recorded. Zero or
        /// several recorded factions give null.
        /// </summary>
        public ColorType? GetSingleUsedFaction()
        {
            if (UsedFactions.Count == 1)
                return UsedFactions[0];

            return null;
        }

        public BaseCard[] Cards
        {
            get { return _cards; }
            set { _cards = value; }
        }

        public ChargeSpherePanel ChargeSpherePanel
        {
            get { return _chargeSpherePanel; }
        }

        public void CreateChampion()
        {
            BattleGame.Instance.BattleField.CreateChampion(this.Champion, this.IsLeftSide, true);
        }

        public void CreateUnit(int i)
        {
            // An index outside ActiveUnits is ignored instead of throwing.
            if (i < 0 || i >= this.ActiveUnits.Length)
                return;

            BattleGame.Instance.BattleField.CreateUnit(this.ActiveUnits[i], this.IsLeftSide, -1, true);
        }

        /// <summary>
        /// Deck entries go into Deck in the order given, units before spells. Hand entries are
        /// placed straight into slots without the appear animation. Null entries in any array are
        /// skipped. Hand cards beyond _cardsCount find no empty slot and are dropped.
        /// </summary>
        public void Init(bool isLeftSide, GameChampion champion, GameUnit[] fieldUnits, GameUnit[] handUnits, GameSpell[] handSpells, GameUnit[] deckUnits, GameSpell[] deckSpells, AISettings aiSettings = null)
        {
            // Without given settings the CPU uses these defaults. MaxStonesInMatch feeds the
            // colorsCount estimate in AutoTurnCoroutine, and BestColorMatch is passed to
            // RunForCPU.
            this.AISettings = aiSettings ??
                          new AISettings
                          {
                              BestColorMatch = 100,
                              MaxCardsPerTurn = 5,
                              MaxStonesInMatch = 7,
                          };

            this.IsLeftSide = isLeftSide;
            this.Champion = champion;
            // Replaces the slot array, so cards from an earlier hand are no longer tracked here.
            this._cards = new BaseCard[this._cardsCount];
            this._totalDeckSize = (fieldUnits != null ? fieldUnits.Length : 0) +
                                  (handUnits != null ? handUnits.Length : 0) +
                                  (handSpells != null ? handSpells.Length : 0) +
                                  (deckUnits != null ? deckUnits.Length : 0) +
                                  (deckSpells != null ? deckSpells.Length : 0);

            // Slot positions and the panel layout are built only while _cardsPositions is still
            // null, so later calls keep them. That includes the mirroring chosen by the IsLeftSide
            // value set just above on that first call.
            if (_cardsPositions == null)
            {
                _cardsPositions = new Vector3[_cardsCount];

                if (_chargeSpherePanel != null)
                    _chargeSpherePanel.Init(_cardsCount);

                for (int i = 0; i < _cardsCount; i++)
                {
                    _cardsPositions[i] = GetCardPosition(i);

                    if (_chargeSpherePanel != null)
                        _chargeSpherePanel.SetPosition(i, new Vector3(_cardsPositions[i].x, 0, 0));
                }
            }

            this.Deck = new List<GameCard>();

            if (deckUnits != null)
            {
                foreach (GameUnit item in deckUnits)
                {
                    if (item == null)
                        continue;

                    this.Deck.Add(new GameCard(item));
                }
            }

            if (deckSpells != null)
            {
                foreach (GameSpell item in deckSpells)
                {
                    if (item == null)
                        continue;

                    this.Deck.Add(new GameCard(item));
                }
            }

            if (handUnits != null)
            {
                foreach (GameUnit item in handUnits)
                {
                    if (item == null)
                        continue;

                    // CreateHandCard also charges the card from ManaPool, so _manaPool must be
                    // assigned before Init.
                    this.CreateHandCard(false, new GameCard(item));
                }
            }

            if (handSpells != null)
            {
                foreach (GameSpell item in handSpells)
                {
                    if (item == null)
                        continue;

                    this.CreateHandCard(false, new GameCard(item));
                }
            }
        }

        public bool IsLeftSide { get; private set; }

        public GameChampion Champion { get; private set; }

        public List<GameCard> Deck { get; private set; }

        /// <summary>
        /// CPU AI Settings
        /// </summary>
        public AISettings AISettings { get; set; }

        public List<string> KilledEnemyUnits
        {
            get { return _killedEnemyUnits; }
        }

        public bool HasDeadGuardians { get; set; }

        public bool HasCards
        {
            get { return this.HasCardsInHand || this.HasCardsInDeck; }
        }

        public bool HasCardsInHand
        {
            // True when any slot is occupied.
            get { return Array.Exists(_cards, card => card != null); }
        }

        public bool HasCardsInDeck
        {
            get { return this.Deck.Count > 0; }
        }

        public int ComboCount { get; set; }

        public Vector3 CardsPosition
        {
            get { return this._cardsPosition.position; }
            set { this._cardsPosition.position = value; }
        }

        public Vector3 CardUpPosition
        {
            get { return this._cardUpPosition.position; }
            set { this._cardUpPosition.position = value; }
        }

        public Vector3 CardDownPosition
        {
            get { return this._cardDownPosition.position; }
            set { this._cardDownPosition.position = value; }
        }


        public void DeselectCards()
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                if (this._cards[i] != null)
                    this._cards[i].IsSelected = false;
            }
        }

        /// <summary>
        /// Recharges and shows each card and sets its panel value. The panel sphere is then shown
        /// with the card's counter and colour while the card is unresolved, and hidden for empty
        /// slots and resolved cards.
        /// </summary>
        public void ShowCards()
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                var card = this._cards[i];

                if (card != null)
                {
                    card.Charge(this.ManaPool.GetAmount(card.GameCard.Color));
                    card.Show();

                    if (_chargeSpherePanel != null)
                        _chargeSpherePanel.SetValue(i, card.Counter, false);
                }

                if (_chargeSpherePanel == null)
                    continue;

                if (card != null && !card.IsResolved)
                    _chargeSpherePanel.Show(i, card.Counter, card.GameCard.Color);
                else
                    _chargeSpherePanel.Hide(i);
            }
        }

        public void HideCards()
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                var card = this._cards[i];

                if (card != null)
                    card.Hide();

                if (_chargeSpherePanel != null)
                    _chargeSpherePanel.Hide(i);
            }
        }

        public void SlideDownCards()
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                if (this._cards[i] != null)
                    this._cards[i].SlideDown();
            }
        }

        /// <summary>
        /// Besides enabling the cards, this sets IsCardAdded and raises OnAddCard.
        /// </summary>
        public void EnableCards()
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                if (this._cards[i] != null)
                    this._cards[i].IsEnabled = true;
            }
            _isCardAdded = true;

            if (OnAddCard != null)
                OnAddCard();
        }

        public void DisableCards()
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                if (this._cards[i] != null)
                    this._cards[i].IsEnabled = false;
            }
        }

        /// <summary>
        /// Fills one empty slot from the deck; with an empty deck it only logs a warning. Only the
        /// left-side player updates the top panel's remaining-of-total count.
        /// </summary>
        public void DrawCard(bool withApear = true)
        {
            if (this.Deck.Count == 0)
            {
                Debug.LogWarning("Deck of player " + base.name + " has no cards");
                return;
            }

            this.SetCards(withApear);

            if (this.IsLeftSide)
            {
                BattleGame.Instance.TopPanel.SetDeckCardsCount(this.Deck.Count, _totalDeckSize);
            }
        }

        private void SetCards(bool withApear)
        {
            // With a full hand nothing is drawn and the deck is left unchanged.
            bool hasEmptyCards = Array.Exists(_cards, c => c == null);

            if (!hasEmptyCards)
                return;

            GameCard gameCard;
            // In tutorial mission tests, and for online users who still have tutorials left, the
            // first deck card is taken, so draws follow the order Init built. Otherwise a random
            // card is picked; the int form of Random.Range excludes the upper bound.
            if ((Core.App.Mode == Core.AppMode.MissionTest && Core.App.MissionTestResponse.IsTutorialMode)
                || (Core.App.Mode == Core.AppMode.Online && !Core.App.UserInfo.IsAllTutorialCompleted))
            {
                gameCard = Deck[0];
            }
            else
            {
                gameCard = Deck[UnityEngine.Random.Range(0, Deck.Count)];
            }


            var card2 = CreateHandCard(withApear, gameCard);

            // The card leaves the deck only when a slot took it.
            if (card2 != null)
                Deck.Remove(gameCard);
        }

        /// <summary>
        /// Puts the card into the first empty slot. It creates the prefab matching the card's type,
        /// parents it under _cardsPosition at that slot's position and scale, then initializes,
        /// optionally animates and charges it. Returns null when every slot is full.
        /// </summary>
        private BaseCard CreateHandCard(bool withApear, GameCard gameCard)
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                if (this._cards[i] != null)
                    continue;

                if (gameCard.Type == CardType.Spell)
                {
                    _cards[i] = Instantiate(this._spellCardPrefab);
                }
                else
                {
                    _cards[i] = Instantiate(this._unitCardPrefab);
                }

                BaseCard card = _cards[i];
                card.transform.parent = this._cardsPosition;
                card.transform.localPosition = _cardsPositions[i];
                card.transform.localScale = Vector3.one * this._cardSize;

                card.Init(gameCard, this);

                if (withApear)
                    card.Appear(this.IsLeftSide);

                card.Charge(this.ManaPool.GetAmount(card.GameCard.Color));
                // The panel value is set without animation here; ProcessCombo is the path that
                // passes true.
                if (_chargeSpherePanel != null)
                    _chargeSpherePanel.SetValue(i, card.Counter, false);

                return card;
            }

            return null;
        }

        /// <summary>
        /// Feeds a board match into the mana buffer and recharges the hand cards of that colour.
        /// Gray matches add nothing. A cascade match adds 1 whatever its size; otherwise the buffer
        /// grows by the element count, so a plain match of 4 adds 4.
        /// </summary>
        public void ProcessCombo(MatchCombo combo, bool isCascade)
        {
            if (combo.SphereId == (int)ColorType.Gray)
                return;

            this.ManaPool.ChangeBuffer(combo.SphereId, isCascade ? 1 : combo.ElementCount);

            for (int i = 0; i < _cards.Length; i++)
            {
                var card = _cards[i];

                if (card == null)
                    continue;

                if ((int)card.GameCard.Color != combo.SphereId)
                    continue;

                // Only the left side spawns the charge traveller, started from the combo position
                // moved 5 units along negative z.
                if (IsLeftSide)
                    BattleGame.Instance.CreateChargeTravelerToSpells(card.GameCard.Color, combo.Position - new Vector3(0, 0, 5));

                card.Charge(this.ManaPool.GetAmount(_cards[i].GameCard.Color));

                if (_chargeSpherePanel != null)
                    _chargeSpherePanel.SetValue(i, card.Counter, true);
            }
        }

        /// <summary>
        /// Runs the CPU coroutine which calculates the best move.
        /// </summary>
        public void AutoTurn()
        {
            // Stops every coroutine on this component, so a turn still in progress is abandoned
            // before the new one starts.
            StopAllCoroutines();
            StartCoroutine(this.AutoTurnCoroutine());
        }

        public void PlayTurnSound()
        {
            if (GetComponent<AudioSource>() != null)
                GetComponent<AudioSource>().Play();
        }

        /// <summary>
        /// Picks a target without reordering the caller's list, because sorting happens on a copy.
        /// An empty or null list gives null.
        /// </summary>
        public Unit SelectSpellUnitTarget(SpellEffectType type, List<Unit> units)
        {
            if (units == null || units.Count == 0)
                return null;

            Unit target = units[UnityEngine.Random.Range(0, units.Count)];
            var sortedUnits = new List<Unit>(units);

            // Damage takes the lowest current HP. Heal takes the lowest HP ratio, so a unit at
            // 30/100 (0.3) is chosen over one at 20/40 (0.5). Freeze keeps a random pick, and any
            // other type keeps the random pick from above and logs a warning.
            switch (type)
            {
                case SpellEffectType.Damage:
                    sortedUnits.Sort((u1, u2) => u1.CurrentHp.CompareTo(u2.CurrentHp));
                    target = sortedUnits[0];
                    break;

                case SpellEffectType.Heal:
                    sortedUnits.Sort((u1, u2) => ((float)u1.CurrentHp / (float)u1.MaxHp).CompareTo((float)u2.CurrentHp / (float)u2.MaxHp));
                    target = sortedUnits[0];
                    break;

                case SpellEffectType.Freeze:
                    target = units[UnityEngine.Random.Range(0, units.Count)];
                    break;

                default:
                    Debug.LogWarning("Spell Effect " + type.ToString().ToUpper() + " CPU target selection is not implemented yet!");
                    break;
            }

            return target;
        }

        /// <summary>
        /// Spends amount from the pool, then recharges every card from the new amounts and updates
        /// the panel without animation.
        /// </summary>
        public void ChargeCards(int amount)
        {
            this.ManaPool.ChangeMana(-amount);

            for (int i = 0; i < _cards.Length; i++)
            {
                if (this._cards[i] == null)
                    continue;

                this._cards[i].Charge(this.ManaPool.GetAmount(this._cards[i].GameCard.Color));

                if (_chargeSpherePanel != null)
                    _chargeSpherePanel.SetValue(i, this._cards[i].Counter, false);
            }
        }

        #region Private

        /// <summary>
        /// Finds the best sphere match by comparing priority values of every sphere found.
        /// </summary>
        /// <param name="matches">Matches.</param>
        private Match FindBestMove(List<Match> matches)
        {
            if (matches.Count == 0)
                return null;

            Match bestMatch = null;

            // Counts units on the field that are not allies of this side. A unit card earns the
            // higher weight below only when this count is at least one.
            int unitsCount = BattleGame.Instance.BattleField.UnitsCount - BattleGame.Instance.BattleField.GetUnits(UnitTargetType.AllAlly, this.IsLeftSide).Count;

            // Each colour gets a weight. Every non-frozen ally unit adds 10 to its element. Every
            // uncharged hand card adds 15 to its colour if it is a unit card and opposing units
            // exist, and 3 otherwise. For example, two active red allies (20) outweigh one
            // uncharged blue unit card (15).
            var colorWeights = new Dictionary<ColorType, ColorWeight>();
            List<Unit> units = BattleGame.Instance.BattleField.GetUnits(UnitTargetType.AllAlly, this.IsLeftSide);

            foreach (Unit unit in units)
            {
                if (unit.IsFrozen)
                    continue;

                if (!colorWeights.ContainsKey(unit.GameUnit.Base.Element))
                    colorWeights.Add(unit.GameUnit.Base.Element, new ColorWeight(unit.GameUnit.Base.Element));

                colorWeights[unit.GameUnit.Base.Element].Weight += 10;
            }

            foreach (BaseCard card in _cards)
            {
                if (card == null || card.IsCharged)
                    continue;

                if (!colorWeights.ContainsKey(card.GameCard.Color))
                    colorWeights.Add(card.GameCard.Color, new ColorWeight(card.GameCard.Color));

                if (card.GameCard.Unit != null && unitsCount > 0)
                    colorWeights[card.GameCard.Color].Weight += 15;
                else
                    colorWeights[card.GameCard.Color].Weight += 3;
            }

            var orderedColorWeights = new List<ColorWeight>(colorWeights.Values);
            // Heaviest colour first. List.Sort is not stable, so colours with equal weights may
            // come in any order.
            orderedColorWeights.Sort((w1, w2) => w2.Weight.CompareTo(w1.Weight));

            // Takes the first match of the heaviest colour that has any match. The caller sorts
            // matches by Count in descending order, so this is the largest match of that colour.
            foreach (ColorWeight weight in orderedColorWeights)
            {
                foreach (Match match in matches)
                {
                    if (weight.Color != match.Color)
                        continue;

                    bestMatch = match;
                    break;
                }

                if (bestMatch != null)
                    break;
            }

            // When no weighted colour has a match, falls back to the first match, which is the
            // largest overall.
            if (bestMatch == null)
                bestMatch = matches[0];

            return bestMatch;
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <returns> Local position of point in given index. </returns>
        /// <param name="index"> Point index. </param>
        private Vector3 GetCardPosition(int index)
        {
            // Spreads slots symmetrically around the centre and bends them into an arc. With 5
            // slots and width 2, index 0 gets x = -4 and index 2 gets x = 0. y drops by |x| times
            // the height factor (-4 for index 0 with factor 1), and z = -y times the depth factor
            // (-4 with factor -1). The right-side player is mirrored in x.
            float x = -_cardsWidth * ((this._cardsCount - 1) * 0.5f - index);
            float y = -Mathf.Abs(x) * this._cardsHeightDiff;
            float z = -y * this._cardsDepthDiff;

            if (!this.IsLeftSide)
                x = -x;

            return new Vector3(x, y, z);
        }

        public void OnCardResolved(ColorType colorType, int manaCost)
        {
            // Subtracts the resolved card's cost from the mana of its colour.
            ManaPool.ChangeMana(colorType, -manaCost);
        }

        #endregion

        /// <summary>
        /// Per-colour score accumulated in FindBestMove.
        /// </summary>
        private class ColorWeight
        {
            public ColorWeight(ColorType color)
            {
                this.Color = color;
            }

            public ColorType Color { get; private set; }

            public int Weight { get; set; }
        }

        /// <summary>
        /// Board move reduced to one colour, one count and the two swapped positions.
        /// </summary>
        private class Match
        {
            public Match(MoveResult moveResult)
            {
                // Only the first entry enumerated from moveResult.matches is kept, so a move
                // matching several colours is scored on that one alone.
                var enumerator = moveResult.matches.GetEnumerator();
                enumerator.MoveNext();

                var kvp = enumerator.Current;
                this.Color = (ColorType)kvp.Key;
                this.Count = kvp.Value;

                this.Position1 = moveResult.position1;
                this.Position2 = moveResult.position2;
            }

            public ColorType Color { get; private set; }

            public int Count { get; private set; }

            public GridPosition Position1 { get; private set; }

            public GridPosition Position2 { get; private set; }
        }

        #region CPU

        /// <summary>
        /// Plays the CPU hand one card at a time. A card goes to MatchBufferProcessing followed by
        /// a 2 second wait when it cannot be afforded from the pool, when its roll is too low, or
        /// when no usable move exists. Otherwise the chosen swap is played and awaited.
        /// </summary>
        private IEnumerator AutoTurnCoroutine()
        {
            // Works on a snapshot of the occupied slots, so slots filled during the turn are not
            // visited.
            List<BaseCard> cards = new List<BaseCard>();

            for (int i = 0; i < _cards.Length; i++)
            {
                if (_cards[i] != null)
                    cards.Add(_cards[i]);
            }

            // Orders the cards by CardType value, highest first.
            cards.Sort((c1, c2) => c2.GameCard.Type.CompareTo(c1.GameCard.Type));

            for (int i = 0; i < cards.Count; i++)
            {
                BaseCard card = cards[i];

                // Estimated stone count passed to buffer processing. Spells use MaxStonesInMatch
                // plus an int roll from -2 to 1, so the default 7 gives 5 to 8. Leader units use
                // MaxStonesInMatch - 1. Other units scale that by 2 / (UnitLevels - Level), so
                // with 7 and a difference of 3 the result is round(6 * 2 / 3) = 4.
                int colorsCount = Mathf.RoundToInt(card.GameCard.Type == CardType.Spell
                                               ? this.AISettings.MaxStonesInMatch +
                                                    UnityEngine.Random.Range(-2, 2)
                                               :
                                                   (this.AISettings.MaxStonesInMatch - 1) * (card.GameCard.Unit.Base.Leader
                                                    ? 1
                                                                                                                               :
                                                        (1 / (float)(Constants.UnitLevels - card.GameCard.Unit.Level)) *
                                                        2f));
                if (!card.GameCard.To(this.ManaPool).HasEnough)
                {
                    // The slot at the card's recorded hand index must still hold this same card,
                    // unresolved and uncharged. Otherwise the card is skipped without waiting.
                    BaseCard indexCard = _cards[card.GameCard.IndexInHand];

                    if (indexCard == null || (card != indexCard || indexCard.IsResolved) || indexCard.IsCharged || indexCard.IsResolved)
                        continue;

                    BattleGame.Instance.ManaSphereField.MatchBufferProcessing(indexCard.GameCard.Color, colorsCount);

                    yield return new WaitForSeconds(2f);
                    continue;
                }

                List<MoveResult> moveResults =
                    BattleGame.Instance.ManaSphereField.Core.RunForCPU(this.AISettings.BestColorMatch);

                // A roll of 0 to 4, plus, for each candidate move, the count of the card's colour
                // in that move.
                int randomStep = UnityEngine.Random.Range(0, 5);

                foreach (var match in moveResults)
                {
                    foreach (var kvp in match.matches)
                    {
                        if (kvp.Key == (int)card.GameCard.Color)
                        {
                            randomStep += kvp.Value;
                            break;
                        }
                    }
                }

                // Low totals skip the board move. The threshold is 3 for slot 0 and drops by one
                // per slot down to 0. For example, index 1 with a roll of 1 and one matching stone
                // gives a total of 2, which takes the buffer path.
                if (randomStep <= Mathf.Max(0, 3 - card.GameCard.IndexInHand))
                {
                    BattleGame.Instance.ManaSphereField.MatchBufferProcessing(card.GameCard.Color, colorsCount);

                    yield return new WaitForSeconds(2f);
                    continue;
                }



                List<Match> matches = new List<Match>();

                foreach (MoveResult moveResult in moveResults)
                {
                    // Moves that need a planet rotation are left out; only plain swaps are scored.
                    if (moveResult.planetsRotation != 0)
                        continue;

                    matches.Add(new Match(moveResult));
                }

                // Largest matches first, which FindBestMove relies on for its choice within a
                // colour and for its fallback.
                matches.Sort((m1, m2) => m2.Count.CompareTo(m1.Count));

                Match move = this.FindBestMove(matches);

                if (move == null)
                {
                    BattleGame.Instance.ManaSphereField.MatchBufferProcessing(card.GameCard.Color, colorsCount);

                    yield return new WaitForSeconds(2f);
                    continue;
                }

                // Waits for the swap animation to finish before moving to the next card.
                yield return StartCoroutine(BattleGame.Instance.ManaSphereField.Visual.Swap(move.Position1, move.Position2, 0, move.Color, 0));
            }
        }

        #endregion
    }
}
