/*
 * Loads the lobby's game data from the server into App: settings, catalogs of units, champions,
 * spells, skills and artifacts, cost tables, and the journey, achievement and event lists. Payment
 * items are also turned into market currency packs and handed to the store. The store is
 * initialized on the first call and refreshed on later ones. Some collections are replaced
 * outright, some are cleared and refilled, and some are kept when the message leaves them out.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Store;
using Minonix.Common.Models;
using Minonix.Common.Types;
using Minonix.Network.Responses;
using Soomla.Store;

namespace Minonix.Client.Network.Handlers
{
    public class LobbyInitHandler : BaseHandler<LobbyInitResponse>
    {
        protected override void Process(LobbyInitResponse message)
        {
            // Settings.
            App.Settings.Game.Change(message.GameSettings);
            App.Settings.CalculateColorRelations();

            // Сущности игрового мира.
            App.BaseUnits = message.Units;
            App.BaseChampions = message.Champions;

            // Spells, skills and artifacts are cleared first so each dictionary holds only this
            // message's entries, and a null list leaves it empty. A repeated Id makes Add throw;
            // when the message arrived through Handle(string), BaseHandler logs that exception.
            App.BaseSpells.Clear();
            if (message.Spells != null)
            {
                foreach (var spell in message.Spells)
                {
                    App.BaseSpells.Add(spell.Id, spell);
                }
            }

            App.BaseSkills.Clear();
            if (message.Skills != null)
            {
                foreach (var skill in message.Skills)
                {
                    App.BaseSkills.Add(skill.Id, skill);
                }
            }

            // Таблицы расчета стоимости.
            App.EvolveCosts = message.EvolveCosts;
            // Payments is keyed by item Id. Without payment items it becomes null, and no packs
            // are built.
            App.Payments = message.PaymentItems != null ? message.PaymentItems.ToDictionary(x => x.Id, x => x) : null;

            var softCurrency = new List<VirtualCurrencyPack>();

            if (App.Payments != null)
            {
                foreach (var paymentItem in App.Payments.Values)
                {

                    // Only single-item payments become currency packs; other payment types stay in
                    // Payments but are not passed to the store.
                    if (paymentItem.PaymentItemType != PaymentItemType.PaymentSingleItem)
                    {
                        
                        continue;
                    }

                    // NetworkMoney is divided by 100 to give the market price, so a value of 199
                    // becomes 1.99.
                    var pack = new VirtualCurrencyPack(
                        "Name " + paymentItem.ProductId, // Имя (на данном этапе не используется).                                 
                        "Description", // Описание (на данном этапе не используется).                                 
                        paymentItem.Id.ToString(), // ItemId товара в вашей системе.
                        (int) paymentItem.Money, // Сумма за которую засчитается покупка.
                        "gem_currency_ID", // ItemId валюты, которая получится при покупке.                                    
                        new PurchaseWithMarket(paymentItem.ProductId, paymentItem.NetworkMoney / 100d)); // ItemId в Goоgle Play.
                    
                    pack.Save(false);
                    softCurrency.Add(pack);
                }
            }

            // The store is initialized only once. On later lobby inits, the new pack list replaces
            // the store assets and the inventory is refreshed instead.
            if (!SoomlaStore.Initialized)
            {
                SoomlaStore.Initialize(new StoreAssets(softCurrency.ToArray()));
            }
            else
            {
                this.RefreshMarket(new StoreAssets(softCurrency.ToArray()));
            }

            App.Obelisks = message.Obelisks;
            App.Campaigns = message.Campaigns;
            App.Missions = message.Missions;

            // Journeys, achievements and events are rebuilt as wrapper objects only when present,
            // and a null list keeps the previous App value. Units, champions, obelisks, campaigns
            // and missions are assigned as they arrive, null included.
            if (message.Journeys != null)
            {
                App.Journeys = new List<HeroesJourney>(message.Journeys.Count);
                foreach (var journey in message.Journeys)
                {
                    App.Journeys.Add(new HeroesJourney(journey));
                }
            }

            if (message.Achievements != null)
            {
                App.Achievements = new List<HeroesAchievement>(message.Achievements.Count);
                foreach (var achievement in message.Achievements)
                {
                    App.Achievements.Add(new HeroesAchievement(achievement));
                }
            }


            if (message.Events != null)
            {
                App.HeroesEvents = new List<HeroesEvents>(message.Events.Count);
                foreach (var events in message.Events)
                {
                    App.HeroesEvents.Add(new HeroesEvents(events));
                }
            }
            
            App.BaseArtifacts.Clear();
            if (message.Artifacts != null)
            {
                foreach (var artifact in message.Artifacts)
                {
                    App.BaseArtifacts.Add(artifact.Id, artifact);
                }
            }
        }

        private void RefreshMarket(StoreAssets updatedStoreAssets)
        {
            StoreInfo.SetStoreAssets(updatedStoreAssets);
            SoomlaStore.RefreshInventory();
        }
    }
}
