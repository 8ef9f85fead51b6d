/*
 * Keeps the player's champions keyed by base id, along with their slots, deck sizes and
 * bought-slot count, and builds slot lists for display. Init fills both collections from server
 * data and pairs each champion with the slot that names it; the display lists use the stats it
 * stores. SelectCurrentChampion, SwapChampions and UpdateChampions then change the same slot and
 * champion objects in place, and CurrentChampion reads the IsCurrent flags they leave.
 * PlayerChampionSlots joins active slots, a slot to buy, a level-locked slot and stubs, while
 * ActiveChampionsSlots keeps only filled slots.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common.Models.Stats;
using Minonix.Client.Core;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model;

namespace Minonix.Client.Common.Models.Progress
{
    /// <summary>
    /// Чемпионы игрока
    /// </summary>
    public class UserChampions
    {
        private readonly IApp _app;
        private readonly ISettings _settings;

        /// <summary>
        /// _champion caches the last champion the getter found current, or the value given to the
        /// setter; _userStatsInfo is the stats object from Init that gets attached to champions.
        /// </summary>
        private GameChampion _champion;
        private UserStatsInfo _userStatsInfo;

        public UserChampions( IApp app) 
        {
            _app = app;
            _settings = _app.Settings;
            Champions = new Dictionary<int, GameChampion>();
            ChampionsSlot = new List<global::Motor.Protocol.Messages.UserChampionSlot>();
        }

        /// <summary>
        /// Чемпионы
        /// </summary>
        public Dictionary<int, GameChampion> Champions { get; private set; }

        /// <summary>
        /// Слоты чемпионов
        /// </summary>
        public List<global::Motor.Protocol.Messages.UserChampionSlot> ChampionsSlot { get; private set; }

        /// <summary>
        /// Размер декка заклинаний
        /// </summary>
        public int SpellsDeckSize { get; set; }

        /// <summary>
        /// Размер декка юнитов
        /// </summary>
        public int UnitsDeckSize { get; set; }

        /// <summary>
        /// Кол-во купленных слотов
        /// </summary>
        public int BoughtChampionSlots { get; set; }

        /// <summary>
        /// Scans Champions in dictionary order for the first champion whose slot is marked current,
        /// attaches the stats from Init, replaces null deck lists with empty ones and caches the
        /// result. When no slot is current, the cached champion from an earlier read or from the
        /// setter is returned, which is null before either.
        /// </summary>
        public GameChampion CurrentChampion
        {
            get
            {
                foreach (KeyValuePair<int, GameChampion> pair in Champions)
                {
                    if (pair.Value.UserChampion.UserChampionSlot == null)
                        continue;

                    if (pair.Value.UserChampion.UserChampionSlot.IsCurrent == false)
                        continue;

                    _champion = pair.Value;
                    _champion.StatsInfo = _userStatsInfo;

                    if (_champion.UserChampion.Deck.Units == null)
                    {
                        _champion.UserChampion.Deck.Units = new List<global::Motor.Shared.ObjectId>();
                    }

                    if (_champion.UserChampion.Deck.Spells == null)
                    {
                        _champion.UserChampion.Deck.Spells = new List<global::Motor.Shared.ObjectId>();
                    }

                    break;
                }

                return _champion;
            }
            set
            {
                _champion = value;
            }
        }

        /// <summary>
        /// Слоты игрока
        /// </summary>
        public List<ChampionListItemData> PlayerChampionSlots
        {
            get
            {
                var allSlots = new List<ChampionListItemData>();

                // The list order is every slot (empty ones included), then at most one slot to
                // buy, then at most one slot locked by level, then stubs that pad a list of one or
                // two entries to three. The list is rebuilt on every read.
                AddActiveSlots(ref allSlots);
                AddSlotForBuy(ref allSlots);
                AddLockedSlotByLevel(ref allSlots);
                AddStubs(ref allSlots);

                return allSlots;
            }
        }

        /// <summary>
        /// Активные слоты игрока
        /// </summary>
        public List<ChampionListItemData> ActiveChampionsSlots
        {
            get
            {
                var allSlots = new List<ChampionListItemData>();

                // Only slots holding a champion are kept, with no buy, locked or stub entries.
                AddActiveSlots(ref allSlots, true);

                return allSlots;
            }
        }

        /// <summary>
        /// Размер декка чемпиона
        /// </summary>
        public int TotalDeckSize => UnitsDeckSize + SpellsDeckSize;

        /// <summary>
        /// Выбрать текущего чемпиона
        /// </summary>
        /// <param name="championId">Id чемпиона</param>
        public void SelectCurrentChampion(int championId)
        {
            // Sets IsCurrent on every slotted champion, true only for the one whose BaseId
            // matches; champions without a slot are skipped, so picking one of them leaves no slot
            // current.
            foreach (KeyValuePair<int, GameChampion> pair in Champions)
            {
                if (pair.Value.UserChampion.UserChampionSlot == null)
                    continue;

                pair.Value.UserChampion.UserChampionSlot.IsCurrent = pair.Value.UserChampion.BaseId == championId;
            }
        }

        /// <summary>
        /// Инициализировать размер декков
        /// </summary>
        /// <param name="spellDeckSize">Размер декка заклинаний</param>
        /// <param name="unitDeckSize">Размер декка юнитов</param>
        public void InitDeckSize(int spellDeckSize, int unitDeckSize)
        {
            SpellsDeckSize = spellDeckSize;
            UnitsDeckSize = unitDeckSize;
        }

        /// <summary>
        /// Инициализировать чемпионов профиля
        /// </summary>
        /// <param name="userStatsInfo">Информация о статистике игрока</param>
        /// <param name="userChampions">Чемпионы</param>
        /// <param name="championSlots">Слоты чемпионов</param>
        /// <param name="boughtChampionSlots">Купленные слоты</param>
        public void Init(
            UserStatsInfo                          userStatsInfo, 
            List<global::Motor.Protocol.Messages.UserChampion>        userChampions,
            List<global::Motor.Protocol.Messages.UserChampionSlot>    championSlots, 
            int                                    boughtChampionSlots)
        {
            // Stats are stored and both collections cleared before the null checks, so a null
            // argument leaves them empty while BoughtChampionSlots keeps its old value.
            _userStatsInfo = userStatsInfo;

            Champions.Clear();
            ChampionsSlot.Clear();

            if (userChampions == null)
            {
                LogService.Error(this, LogType.Loading, "Profile champions is null");
                return;
            }

            if (championSlots == null)
            {
                LogService.Error(this, LogType.Loading, "Profile championSlots is null");
                return;
            }

            ChampionsSlot.AddRange(championSlots);
            BoughtChampionSlots = boughtChampionSlots;

            foreach (global::Motor.Protocol.Messages.UserChampion userChampion in userChampions)
            {
                global::Motor.Protocol.Messages.UserChampionSlot slot = null;

                // There is no break, so if several slots name the same champion the last one wins;
                // a champion named by no slot gets null.
                foreach (global::Motor.Protocol.Messages.UserChampionSlot championSlot in championSlots)
                {
                    if (userChampion.BaseId == championSlot.ChampionId)
                    {
                        slot = championSlot;
                    }
                }

                // The level is read from the app's user progress, so that progress must be loaded
                // before Init.
                int playerLevel = _app.UserInfo.Progress.LevelInfo.Level;

                GameChampion gmChampion = _app.GameFactory.CreateGameChampion(userChampion, slot, playerLevel);
                gmChampion.StatsInfo = _userStatsInfo;

                // Dictionary.Add throws on a repeated BaseId in userChampions.
                Champions.Add(userChampion.BaseId, gmChampion);
            }
        }

        /// <summary>
        /// Добавить чемпиона в слот
        /// </summary>
        /// <param name="newChampionId">Новый id чемпиона</param>
        private void AddChampionToSlot(int newChampionId)
        {
            // Gives the champion with that id the first slot whose ChampionId is null and writes
            // the id into that slot. When every slot is taken, the champion's slot becomes null,
            // and an id not in Champions changes nothing.
            foreach (KeyValuePair<int, GameChampion> pair in Champions)
            {
                if (pair.Value.UserChampion.BaseId != newChampionId)
                    continue;

                global::Motor.Protocol.Messages.UserChampionSlot newSlot = null;

                foreach (global::Motor.Protocol.Messages.UserChampionSlot slot in ChampionsSlot)
                {
                    if (slot.ChampionId == null)
                    {
                        slot.ChampionId = newChampionId;
                        newSlot = slot;
                        break;
                    }
                }

                pair.Value.UserChampion.UserChampionSlot = newSlot;
                break;
            }
        }

        /// <summary>
        /// Поменять чемпионов
        /// </summary>
        /// <param name="newChampionId">Новый id чемпиона</param>
        /// <param name="oldChampionId">Старый id чемпиона</param>
        public void SwapChampions(int newChampionId, int? oldChampionId)
        {
            // A null old id means the new champion goes into a free slot instead of replacing
            // anyone.
            if (oldChampionId == null)
            {
                AddChampionToSlot(newChampionId);
                return;
            }

            foreach (KeyValuePair<int, GameChampion> pair in Champions)
            {
                // Every slot holding the old id is rewritten to the new id, and the new champion
                // points at the last such slot, while the old champion loses its slot reference.
                // When the ids differ, the two checks act on separate pairs, so dictionary order
                // does not change the result.
                if (pair.Value.UserChampion.BaseId == newChampionId)
                {
                    global::Motor.Protocol.Messages.UserChampionSlot newSlot = null;

                    foreach (global::Motor.Protocol.Messages.UserChampionSlot slot in ChampionsSlot)
                    {
                        if (slot.ChampionId != oldChampionId)
                            continue;

                        slot.ChampionId = newChampionId;
                        newSlot = slot;
                    }

                    pair.Value.UserChampion.UserChampionSlot = newSlot;
                }

                if (pair.Value.UserChampion.BaseId == oldChampionId)
                {
                    pair.Value.UserChampion.UserChampionSlot = null;
                }
            }
        }

        /// <summary>
        /// Обновить список чемпионов
        /// </summary>
        /// <param name="championResults">Чемпионы</param>
        public void UpdateChampions(List<global::Motor.Protocol.Messages.ChampionAddedResult> championResults)
        {
            if (championResults == null)
            {
                return;
            }

            var playerLevel = _app.UserInfo.Progress.LevelInfo.Level;

            // Dust is credited for every result. Fragments are added and the result skipped only
            // when the champion already has a fragment entry or is owned; otherwise a champion not yet owned
            // is added, marked new, and its fragment entry is removed.
            foreach (global::Motor.Protocol.Messages.ChampionAddedResult result in championResults)
            {
                // A GameChampion is built for each result, even when only dust or fragments are
                // credited and the object is then dropped.
                GameChampion newChampion = _app.GameFactory.CreateGameChampion(result.Champion, null, playerLevel);

                newChampion.StatsInfo = _userStatsInfo;

                //Начисление пыли и фрагментов если это не первое открытие
                if (result.Dust > 0)
                {
                    _app.UserInfo.Wallet.AddCurrency(CurrencyType.Dust, result.Dust);
                }

                // Example: a result for BaseId 7 with Dust 50 and Fragments 3 while champion 7 is
                // owned credits 50 dust, creates a fragment entry for 7 holding 3, and moves on.
                // With Fragments null, an owned champion gets only the dust.
                if ((result.Fragments != null) && (_app.UserInfo.ChampionFragments.ContainsKey(result.Champion.BaseId) || Champions.ContainsKey(result.Champion.BaseId)))
                {
                    if (_app.UserInfo.ChampionFragments.ContainsKey(result.Champion.BaseId))
                    {
                        var championFragments = _app.UserInfo.ChampionFragments;
                        championFragments[result.Champion.BaseId] += result.Fragments ?? 0;
                    }
                    else
                    {
                        _app.UserInfo.ChampionFragments.Add(result.Champion.BaseId, result.Fragments ?? 0);
                    }
                    
                    continue;
                }

                // This point is reached when Fragments is null, or when the champion is neither
                // owned nor has a fragment entry. For example, Fragments null with an existing
                // entry for an unowned champion adds the champion and drops that entry.
                if (!Champions.ContainsKey(result.Champion.BaseId))
                {
                    NewCardsPublisher.Instance.SaveToCacheNewCard(result.Champion.BaseId.ToString(), SubscriberType.ChampionsType);
                    Champions.Add(result.Champion.BaseId, newChampion);
                    _app.UserInfo.ChampionFragments.Remove(result.Champion.BaseId);
                }
            }
        }

        /// <summary>
        /// Добавить активные слоты чемпионов
        /// </summary>
        /// <param name="championSlots">Слоты.</param>
        private void AddActiveSlots(ref List<ChampionListItemData> championSlots, bool withChampions = false)
        {
            // withChampions skips empty slots; without it, empty slots give entries with a null
            // Champion.
            foreach (global::Motor.Protocol.Messages.UserChampionSlot championSlot in ChampionsSlot)
            {
                if (withChampions)
                {
                    if (championSlot.ChampionId == null)
                        continue;
                }

                // Null deck lists count as zero; for example, 5 units and 3 spells with deck sizes
                // 10 and 6 give DeckStat "8/16".
                var decksize = (championSlot.Deck.Units?.Count ?? 0) + (championSlot.Deck.Spells?.Count ?? 0);
                
                // A slot's ChampionId has to be a key in Champions, since the dictionary indexer
                // throws KeyNotFoundException otherwise; HpStat comes from the stats passed to
                // Init.
                var data = new ChampionListItemData
                {
                    Champion = championSlot.ChampionId != null ? Champions[(int)championSlot.ChampionId] : null,
                    HpStat   = _userStatsInfo.Hp,
                    DeckStat = string.Concat(decksize, "/", TotalDeckSize)
                };

                championSlots.Add(data);
            }
        }

        /// <summary>
        /// Добавить слот чемпиона для покупки
        /// </summary>
        /// <param name="championSlots">Слоты.</param>
        private void AddSlotForBuy(ref List<ChampionListItemData> championSlots)
        {
            // Prices are copied and sorted ascending, the first BoughtChampionSlots prices are
            // skipped, and only the next one is offered. For example, costs 300, 100 and 200 with
            // one bought slot give one entry priced 200, and nothing is added once every price has
            // been bought.
            var slotPrice = new List<int>(_settings.ChampionSlotCostList);
            slotPrice.Sort();

            for (var i = 0; i < slotPrice.Count; i++)
            {
                if (i <= (BoughtChampionSlots - 1))
                    continue;

                championSlots.Add(new ChampionListItemData
                {
                    SlotPrice = slotPrice[i]
                });

                break;
            }
        }

        /// <summary>
        /// Добавить заблокированный слот чемпиона по достижению уровня
        /// </summary>
        /// <param name="championSlots">Слоты.</param>
        private void AddLockedSlotByLevel(ref List<ChampionListItemData> championSlots)
        {
            // Walks levelups in ascending level, ignores levels at or below the player's, and adds
            // one locked entry for the first levelup that grants a ChampionSlot automatic reward.
            // For example, player level 4 with slot rewards at levels 3 and 8 and none at 6 gives
            // UnlockLevel 8.
            var levelups = new List<UserLevelup>(_settings.UserProgressSettings.Levelups);

            var playerLevel = _app.UserInfo.Progress.LevelInfo.Level;

            var unlockedLevel = false;
            foreach (UserLevelup levelup in levelups.OrderBy(levelup => levelup.Level))
            {
                if (levelup.Level <= playerLevel)
                    continue;

                foreach (AutomaticLevelUp levelupAutomatic in levelup.AutomaticLevelUps)
                {
                    if (levelupAutomatic.RewardType != global::Motor.Shared.Enums.ChampionLevelUpAutomaticRewardType.ChampionSlot)
                        continue;

                    championSlots.Add(new ChampionListItemData
                    {
                        UnlockLevel = levelup.Level
                    });

                    unlockedLevel = true;

                    break;
                }

                if (unlockedLevel)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Добавить заглушек в слоты чемпионов
        /// </summary>
        /// <param name="championSlots">Слоты.</param>
        private void AddStubs(ref List<ChampionListItemData> championSlots)
        {
            // Pads the list to three entries: one entry gets two stubs and two entries get one,
            // while zero or three or more stay unchanged.
            if (championSlots.Count == 1)
            {
                championSlots.Add(new ChampionListItemData
                {
                    IsStub = true
                });

                championSlots.Add(new ChampionListItemData
                {
                    IsStub = true
                });
            }
            else if (championSlots.Count == 2)
            {
                championSlots.Add(new ChampionListItemData
                {
                    IsStub = true
                });
            }
        }
    }
}
