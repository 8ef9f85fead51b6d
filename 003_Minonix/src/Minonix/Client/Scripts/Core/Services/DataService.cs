/*
 * Sends unit, spell, deck, chest and account requests, and builds card lists for the client. Most
 * methods forward a request to the NetworkManager singleton, and many of them apply the same
 * change to App.UserInfo (wallet, units, spells, artifacts, cached upgrade and evolve data) inside
 * the success callback before calling the caller's callback. The list methods combine App.UserInfo
 * with the base definitions in Settings, and set deck and availability flags on the GameUnit and
 * GameSpell objects held in App.UserInfo. GetUnitDataForUpgrade, GetNextEvolveUserUnit and
 * GetCostForEvolve cache their results, and the matching upgrade or evolve call removes that entry
 * so the next fetch asks the server again. On failure some methods report null or false, while
 * others only log and never call back.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared;
using strange.extensions.injector.api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minonix.Client.Scripts.Core.Services
{
    public class DataService : IDataService
    {
        /// <summary>
        /// Filled in by the injector. Every success callback below reads and changes state through
        /// App.UserInfo.
        /// </summary>
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        /// <summary>
        /// Supplies the base unit, spell and artifact definitions. GetFreeGuardians and
        /// GetFreeSpells use them to add placeholders for cards the player does not own.
        /// </summary>
        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        [Inject, UsedImplicitly]
        public Statistics.Signals.SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

        /// <summary>
        /// The coin and dust amounts come from the caller, not from the server response, so the
        /// local wallet only matches the server if the caller passes the same costs the server
        /// charged.
        /// </summary>
        public void UpgradeUnit(ObjectId id, int dustCount, int coinsCost, Action<GameUnit> complete)
        {
            MonoSingleton<NetworkManager>.Instance.UpgradeUnit(id,
                response =>
                {
                    GameUnit gameUnit = App.GameFactory.CreateGameUnit(response.Unit);
                    App.UserInfo.Wallet.WithdrawCurrency(CurrencyType.Coins, coinsCost);
                    App.UserInfo.Wallet.WithdrawCurrency(CurrencyType.Dust, dustCount);
                    App.UserInfo.Units[id] = gameUnit;
                    // Dropping the cached upgrade info makes the next GetUnitDataForUpgrade call
                    // fetch the new level's data instead of returning the old entry.
                    App.UserInfo.UnitUpgradeData.Remove(id);
                    complete(gameUnit);
                },
                failed =>
                {
                    LogService.Error(this, LogType.Network, "Upgraded unit<{0}> failed: {1}", id, failed.Reason);
                    // Callers must treat a null unit as failure.
                    complete(null);
                });
        }

        /// <summary>
        /// Unlike UpgradeUnit, no currency is withdrawn here. Only the listed artifacts are used
        /// up.
        /// </summary>
        public void EvolveUnit(ObjectId id, List<EvolveArtifact> artifacts, Action<GameUnit> complete)
        {
            MonoSingleton<NetworkManager>.Instance.EvolveUnit(id,
                response =>
                {
                    GameUnit gameUnit = App.GameFactory.CreateGameUnit(response.Unit);
                    App.UserInfo.Units[id] = gameUnit;
                    foreach (EvolveArtifact artifact in artifacts)
                    {
                        // Writes the reduced count back rather than removing the entry. With 5
                        // owned and Amount 2, the entry becomes 3. At zero the key stays in
                        // Artifacts, so GetUserArtifacts still lists it.
                        App.UserInfo.Artifacts[artifact.ArtifactId] = App.UserInfo.GetArtifactsCount(artifact.ArtifactId) - artifact.Amount;
                    }
                    App.UserInfo.UnitEvolveData.Remove(id);
                    complete(gameUnit);
                },
                failed =>
                {
                    LogService.Error(this, LogType.Network, "Evolve unit<{0}> failed: {1}", id, failed.Reason);
                    complete(null);
                });
        }

        /// <summary>
        /// Returns every owned unit, not only the deck ones. A null deck or null unit list gives an
        /// empty list.
        /// </summary>
        public List<GameUnit> GetUserGuardians(GameChampion champion)
        {
            List<GameUnit> result = new List<GameUnit>();
            if (champion.UserChampion.Deck == null ||
                champion.UserChampion.Deck.Units == null) return result;
            List<ObjectId> deckUnits = champion.UserChampion.Deck.Units;
            var userUnits = App.UserInfo.Units;
            foreach (GameUnit unit in userUnits.Values)
            {
                // GameUnit is a class, so this sets the flag on the very object stored in
                // App.UserInfo.Units, and the flag stays after this call returns.
                unit.IsInDeck = deckUnits.Contains(unit.Id);
                unit.Available = true;
                result.Add(unit);
            }
            return result;
        }

        /// <summary>
        /// Returns owned units first, then one unavailable placeholder for each base unit the
        /// player lacks. For example, with owned base ids 1 and 3 and base units 1, 2 and 3, the
        /// result is owned 1, owned 3, then a placeholder for 2.
        /// </summary>
        public List<GameUnit> GetFreeGuardians(GameChampion champion)
        {
            List<GameUnit> result = new List<GameUnit>();
            if (champion.UserChampion.Deck == null ||
                champion.UserChampion.Deck.Units == null) return result;
            List<ObjectId> deckUnits = champion.UserChampion.Deck.Units;
            var userUnits = App.UserInfo.Units;
            foreach (GameUnit unit in userUnits.Values)
            {
                int fragments;
                // TryGetValue fills fragments through its out parameter and the ternary then keeps
                // it. A null UnitFragments map or a missing BaseId gives 0.
                fragments = App.UserInfo.UnitFragments != null && App.UserInfo.UnitFragments.TryGetValue(unit.BaseId, out fragments)
                    ? fragments
                    : 0;
                unit.Fragments = fragments;
                unit.IsInDeck = deckUnits.Contains(unit.Id);
                unit.Available = true;
                result.Add(unit);
            }
            Dictionary<int, Unit> baseUnits = Settings.BaseUnits;

            foreach (Unit unit in baseUnits.Values)
            {
                // Owned units are matched by BaseId. Exists scans the whole result each time, so
                // the cost grows with owned times base units.
                if (result.Exists(u => u.BaseId == unit.Id))
                    continue;
                // The placeholder's Fragments is not set here.
                GameUnit gameUnit = App.GameFactory.CreateGameUnit(unit);
                gameUnit.IsInDeck = false;
                gameUnit.Available = false;
                result.Add(gameUnit);
            }
            return result;
        }

        /// <summary>
        /// Works like GetFreeGuardians but for spells. The deck's Spells list is the one checked
        /// for null.
        /// </summary>
        public List<GameSpell> GetFreeSpells(GameChampion champion)
        {
            List<GameSpell> result = new List<GameSpell>();
            if (champion.UserChampion.Deck == null ||
                champion.UserChampion.Deck.Spells == null) return result;
            List<ObjectId> deckSpells = champion.UserChampion.Deck.Spells;
            var userSpells = App.UserInfo.Spells;
            foreach (GameSpell spell in userSpells.Values)
            {
                int fragments;
                fragments = App.UserInfo.SpellFragments != null && App.UserInfo.SpellFragments.TryGetValue(spell.BaseId, out fragments)
                    ? fragments
                    : 0;
                spell.Fragments = fragments;
                spell.IsInDeck = deckSpells.Contains(spell.Id);
                spell.Available = true;
                result.Add(spell);
            }
            Dictionary<int, Spell> baseSpells = Settings.BaseSpells;

            foreach (Spell baseSpell in baseSpells.Values)
            {
                if (result.Exists(u => u.BaseId == baseSpell.Id)) continue;
                // Only placeholders skip champion spells. An owned champion spell is still
                // included by the first loop.
                if (baseSpell.IsChampionSpell) continue;
                GameSpell gameSpell = App.GameFactory.CreateGameSpell(baseSpell);
                gameSpell.IsInDeck = false;
                gameSpell.Available = false;
                result.Add(gameSpell);
            }
            return result;
        }

        /// <summary>
        /// Builds one GameArtifact per key in App.UserInfo.Artifacts, taking the static fields from
        /// Settings.BaseArtifacts by artifact id.
        /// </summary>
        public List<GameArtifact> GetUserArtifacts()
        {
            List<GameArtifact> result = new List<GameArtifact>();
            foreach (KeyValuePair<int, int> artifact in App.UserInfo.Artifacts)
            {
                Artifact settingsArtifact = Settings.BaseArtifacts[artifact.Key];
                GameArtifact gameArtifact = new GameArtifact
                {
                    Id = settingsArtifact.Id,
                    Identifier = settingsArtifact.Identifier,
                    Rarity = settingsArtifact.Rarity,
                    BuyPriceInGems = settingsArtifact.BuyPriceInGems,
                    Count = App.UserInfo.GetArtifactsCount(settingsArtifact.Id)
                };
                result.Add(gameArtifact);
            }
            return result;
        }

        /// <summary>
        /// Unlike GetUserGuardians, Deck and Deck.Units are not checked for null, so the champion
        /// must have a deck. The result follows the enumeration order of Units, not the deck's
        /// order.
        /// </summary>
        public List<GameUnit> GetDeckGuardians(GameChampion champion)
        {
            return App.UserInfo.Units.Values.Where(unit => champion.UserChampion.Deck.Units.Contains(unit.Id)).ToList();
        }

        public List<GameSpell> GetDeckSpells(GameChampion champion)
        {
            return App.UserInfo.Spells.Values.Where(spell => champion.UserChampion.Deck.Spells.Contains(spell.Id)).ToList();
        }

        /// <summary>
        /// Nothing in App.UserInfo changes here. The caller only gets true or false, and a failure
        /// is logged at normal level rather than as an error.
        /// </summary>
        public void UpdateDeck(UserChampionSlot userChampionSlot, Action<bool> onComplete)
        {
            MonoSingleton<NetworkManager>.Instance.UpdateDeck(userChampionSlot,
                succeed =>
                {
                    onComplete(true);
                },
                failed =>
                {
                    LogService.Log(this, LogType.Network, "Update deck failed: {0}", failed.Reason);
                    onComplete(false);
                });
        }

        public void GetUnitDataForUpgrade(ObjectId unitId, Action<GetUnitUpgradeInfoSuccess> complete)
        {
            MonoSingleton<NetworkManager>.Instance.GetNextLevelUnit(unitId,
                success =>
                {
                    // Only the first response per unit is cached. Later responses still reach
                    // complete but leave the cached entry unchanged.
                    if (!App.UserInfo.UnitUpgradeData.ContainsKey(unitId))
                    {
                        App.UserInfo.UnitUpgradeData.Add(unitId, success);
                    }
                    complete(success);
                },
                status => LogService.Error(this, LogType.Network, "Get next level for unit failed: {0}", status.Reason));
        }

        /// <summary>
        /// Same caching pattern as GetUnitDataForUpgrade, but it uses UnitEvolveData, which
        /// EvolveUnit and EvolveTutorialUnit clear.
        /// </summary>
        public void GetNextEvolveUserUnit(ObjectId unitId, Action<GetUnitUpgradeInfoSuccess> complete)
        {
            MonoSingleton<NetworkManager>.Instance.GetNextEvolveUserUnit(unitId,
                success =>
                {
                    if (!App.UserInfo.UnitEvolveData.ContainsKey(unitId))
                    {
                        App.UserInfo.UnitEvolveData.Add(unitId, success);
                    }
                    complete(success);
                },
                status => LogService.Error(this, LogType.Network, "Get next evolve for unit failed: {0}", status.Reason));
        }

        /// <summary>
        /// The caller supplies the coin price. On success the server's UserSpell is passed to
        /// complete, not the GameSpell stored locally.
        /// </summary>
        public void EvolveUserSpell(ObjectId spellId, int price, List<EvolveArtifact> artifacts, Action<UserSpell> complete)
        {
            MonoSingleton<NetworkManager>.Instance.EvolveUserSpell(spellId,
                response =>
                {
                    GameSpell gameSpell = App.GameFactory.CreateGameSpell(response.Spell);
                    App.UserInfo.Spells[spellId] = gameSpell;
                    App.UserInfo.Wallet.WithdrawCurrency(CurrencyType.Coins, price);
                    foreach (EvolveArtifact artifact in artifacts)
                    {
                        App.UserInfo.Artifacts[artifact.ArtifactId] = App.UserInfo.GetArtifactsCount(artifact.ArtifactId) - artifact.Amount;
                    }
                    // The cached price is removed using the id from the response, so
                    // GetCostForEvolve will fetch a new price next time.
                    App.UserInfo.SpellEvolvePrices.Remove(response.Spell.Id);
                    complete(response.Spell);
                },
                status =>
                {
                    LogService.Error(this, LogType.Network, "Evolve spell failed <{0}>: {1}", spellId, status);
                    complete(null);
                });
        }

        /// <summary>
        /// Caches the first price per spell in SpellEvolvePrices. A failure is only logged and
        /// complete is not called.
        /// </summary>
        public void GetCostForEvolve(ObjectId id, Action<int> complete)
        {
            MonoSingleton<NetworkManager>.Instance.GetCostForEvolveUserSpell(id,
                response =>
                {
                    if (!App.UserInfo.SpellEvolvePrices.ContainsKey(id))
                    {
                        App.UserInfo.SpellEvolvePrices.Add(id, response.Coins);
                    }
                    complete(response.Coins);
                },
                status => LogService.Error(this, LogType.Network, "Get evolve spell cost <{0}>: {1}", id, status));
        }

        /// <summary>
        /// Only converts the server's reward into a BattleReward. Wallet, units and artifacts are
        /// not updated here.
        /// </summary>
        public void CollectChestReward(int chestId, bool dailyChest, Action<BattleReward> complete)
        {
            MonoSingleton<NetworkManager>.Instance.CollectChestReward(chestId,
                rewardInfo =>
                {
                    BattleReward reward = new BattleReward
                    {
                        NewSpells = rewardInfo.Spells,
                        NewArtifactsDictionary = rewardInfo.Artifacts,
                        NewUnits = rewardInfo.Units,
                        Coins = rewardInfo.Coins,
                        Dust = rewardInfo.Dust,
                        Gems = rewardInfo.Gems
                    };
                    // Replaces the current chest with the next one from the response, or clears it
                    // when none is sent. The dailyChest flag is passed through as given.
                    App.UserInfo.CurrentChest = rewardInfo.Chest != null ? new HeroesChest(rewardInfo.Chest, dailyChest) : null;
                    complete(reward);
                },
                failed =>
                {
                    LogService.Error(this, LogType.Network, "Collect chest reward failed: {0}", failed);
                    complete(null);
                });
        }

        /// <summary>
        /// The local name changes only after the server accepts it.
        /// </summary>
        public void SetCharacterName(string characterName, Action onSuccess, Action onFail)
        {
            MonoSingleton<NetworkManager>.Instance.SetCharacterName(characterName,
                () =>
                {
                    App.UserInfo.Name.Change(characterName);
                    onSuccess();
                },
                reason =>
                {
                    LogService.Error(this, LogType.Network, "SetCharacterName failed: {0}", reason);
                    onFail();
                }
                );
        }

        /// <summary>
        /// onSuccess goes straight to the network call. The failure reason is logged and then
        /// passed on to onFail.
        /// </summary>
        public void UsePromoCode(string code, Action onSuccess, Action<string> onFail)
        {
            MonoSingleton<NetworkManager>.Instance.UsePromoCode(code, onSuccess,
                (reason =>
                {
                    LogService.Error(this, LogType.Network, "UsePromoCode failed: {0}", reason);
                    onFail(reason);
                }));
        }

        /// <summary>
        /// oldChampionId may be null. The failed callback is passed to the network call as given,
        /// so only succeed is checked for null here.
        /// </summary>
        public void SelectChampion(int newChampionId, int? oldChampionId, int championChangePrice, Action succeed,
            Action<SelectChampionFail.FailedReason> failed)
        {
            MonoSingleton<NetworkManager>.Instance.SelectChampion(newChampionId, oldChampionId,
                () =>
                {
                    // This runs even when the price is 0. The branch below treats 0 as a free
                    // change.
                    App.UserInfo.Wallet.WithdrawCurrency(CurrencyType.Gems, championChangePrice);
                    App.UserInfo.UserChampions.SwapChampions(newChampionId, oldChampionId);
                    if (championChangePrice > 0)
                    {
                        SendStatisticEventSignal.Dispatch(Statistics.Events.StatisticsEventType.DeckChangeChampionSlot, championChangePrice);
                    }
                    else
                    {
                        SendStatisticEventSignal.Dispatch(Statistics.Events.StatisticsEventType.DeckFreeChangeChampion,
                            Statistics.Signals.SendStatisticEventSignal.EmptyArgs);
                    }

                    // This event is sent for every successful selection, after either the paid or
                    // the free event.
                    SendStatisticEventSignal.Dispatch(Statistics.Events.StatisticsEventType.DeckChangeChampion,
                        newChampionId);

                    if (succeed != null)
                    {
                        succeed();
                    }
                },
                failed);
        }

        /// <summary>
        /// The gem cost comes from the caller. On success the bought-slot count goes up by one and
        /// the server's slot is added to the list.
        /// </summary>
        public void BuyChampionSlot(int slotCost, Action succeed, Action<BuyChampionSlotFail.FailedReason> failed)
        {
            MonoSingleton<NetworkManager>.Instance.BuyChampionSlot(slot =>
            {
                App.UserInfo.Wallet.WithdrawCurrency(CurrencyType.Gems, slotCost);
                App.UserInfo.UserChampions.BoughtChampionSlots++;
                App.UserInfo.UserChampions.ChampionsSlot.Add(slot);

                SendStatisticEventSignal.Dispatch(Statistics.Events.StatisticsEventType.DeckBuySlot, slotCost);

                if (succeed != null)
                {
                    succeed();
                }
            }, failed);
        }

        public void EvolveTutorialUnit(Action<GameUnit> complete)
        {
            MonoSingleton<NetworkManager>.Instance.EvolveTutorialUnit(
                result =>
                {
                    // Clears the evolve cache of the unit marked for evolution before merging the
                    // result.
                    App.UserInfo.UnitEvolveData.Remove(App.UserInfo.UnitForEvolve.Id);
                    App.UserInfo.UpdateUnits(new List<UnitAddedResult> {result});
                    if (complete != null)
                    {
                        // Looks up the unit by the result's id, so it relies on UpdateUnits having
                        // put that unit into App.UserInfo.Units.
                        complete(App.UserInfo.Units[result.Unit.Id]);
                    }
                },
                reason => LogService.Error(this, LogType.Network, "EvolveTutorialUnit failed: {0}", reason));
        }

        /// <summary>
        /// Journey, achievement and event goal rewards have no request in this server's protocol,
        /// so a collect reports failure and nothing is granted.
        /// </summary>
        public void CollectGoalReward(int goalId, Action<bool> complete)
        {
            LogService.Warning(this, LogType.Network, "Goal reward {0} cannot be collected: the server has no such request", goalId);
            complete(false);
        }

        /// <summary>
        /// Like CollectGoalReward, it calls complete(false) before returning, so the callback runs
        /// right away.
        /// </summary>
        public void CollectAchievementReward(int goalId, Action<bool> complete)
        {
            LogService.Warning(this, LogType.Network, "Achievement reward {0} cannot be collected: the server has no such request", goalId);
            complete(false);
        }

        /// <summary>
        /// Fails the same way as the two methods above: it calls complete(false) before returning.
        /// </summary>
        public void CollectEventGoalReward(string eventId, int goalId, Action<bool> complete)
        {
            LogService.Warning(this, LogType.Network, "Event {0} goal reward {1} cannot be collected: the server has no such request", eventId, goalId);
            complete(false);
        }
    }
}
