/*
 * Rebuilds the client's user state from the server's initial user snapshot and queues the asset
 * bundles that state will need. Process resets App.UserInfo, copies currencies and energy, and
 * starts the energy refiller. It then rebuilds completed tutorials, completion lists, spells,
 * units, champions and artifacts, queuing a bundle for each item it keeps.
 * CalcOpenedQuestsAndCampaigns is called only after the completion lists and MissionIds are
 * assigned, and the opened and current campaigns are read only after it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tutorials;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Network;
using Minonix.Common.Models;
using Minonix.Network;
using Minonix.Network.Responses;
using UnityEngine;
using HeroesOfPuzzleStone;
using Object = UnityEngine.Object;
using Convert = System.Convert;

namespace Assets.Scripts.Network.Handlers
{
    public class UserInitHandler : BaseHandler<UserInitResponse>
    {
        protected override void Process(UserInitResponse message)
        {
            App.UserInfo.Reset();
            App.UserInfo.Dust.Change(message.Dust);
            App.UserInfo.Name.Change(message.Name);
            App.UserInfo.Coins.Change(message.Coins);
            App.UserInfo.Gems.Change(message.Gems);
            App.UserInfo.Energy.Change(message.Energy);
            App.UserInfo.MaxEnergy.Change(message.MaxEnergy);
            
            // The refiller receives the same Energy and MaxEnergy objects just updated, the game
            // settings, and message.OneEnergyRechargeElapsedTime narrowed to float.
            EnergyRefiller.Instance.Init(App.UserInfo.Energy, App.UserInfo.MaxEnergy, App.Settings.Game, (float)message.OneEnergyRechargeElapsedTime);
            
            App.ServerUtcTime = message.ServerUtcTime;
            
            App.UserInfo.CompletedMissionIds = message.CompletedMissionIds;
            
            //Tutorial
            App.UserInfo.CompletedTutorials.Clear();
            // Tutorial progress arrives as comma-separated integers. For "3,,x,99" the empty entry
            // is dropped by RemoveEmptyEntries. 3 is added when TutorialGroup defines it, "x"
            // fails TryParse, and 99 is skipped if TutorialGroup has no such value; each skip logs
            // a warning. A null or empty string leaves the set empty.
            if (!string.IsNullOrEmpty(message.TutorialProgress))
            {
                var tutorialIds = message.TutorialProgress.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var tutorialId in tutorialIds)
                {
                    int id;
                    if (!int.TryParse(tutorialId, out id))
                    {
                        Debug.LogWarning("Saved tutorial ID is not integer value");
                        continue;
                    } 
                    
                    if (!Enum.IsDefined(typeof(TutorialGroup), id))
                    {
                        Debug.LogWarning(string.Format("Tutorial with ID {0} is not defined.", id));
                        continue;
                    }
                    
                    App.UserInfo.CompletedTutorials.Add((TutorialGroup) id);
                }
            }

            // Checked after CompletedTutorials is rebuilt above, the tutorial bundle is queued
            // only while IsAllTutorialCompleted is false; resurrection, defaultresources and
            // worldmap are queued for every user.
            if (!App.UserInfo.IsAllTutorialCompleted)
            {
                AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading("tutorial");                
            }

            AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading("resurrection");
            
            AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading("defaultresources");

            App.UserInfo.CompletedAchievements = message.CompletedAchievements;
            App.UserInfo.CompletedJourneyGoals = message.CompletedGoals;
            App.UserInfo.CompletedJourneys = message.CompletedJourneys;
            App.UserInfo.CompletedEvents = message.CompletedEvents;
            App.UserInfo.MissionIds.Change(message.MissionIds);

            App.UserInfo.CalcOpenedQuestsAndCampaigns();

            AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading("worldmap");
            //Quests
            foreach (var openedCampaignId in App.UserInfo.OpenedCampaigns)
            {
                // This loop only validates opened campaigns, logging a warning for an id absent
                // from App.Campaigns or one with a null or empty Identifier; it queues no bundles.
                Campaign campaign;
                if (!App.Campaigns.TryGetValue(openedCampaignId, out campaign))
                {
                    Debug.LogWarning(string.Format("Opened campaign with id {0} is not found.", openedCampaignId));
                    continue;
                }

                if (string.IsNullOrEmpty(campaign.Identifier))
                {
                    Debug.LogWarning(
                        string.Format("Campaign Identifier is null or empty {{Id: {0}, Identifier: '{1}'}}", campaign.Id, campaign.Identifier));
                }
            }
            
            // Only the current campaign's bundle is queued, named "campaign_" plus its Identifier,
            // e.g. Identifier "forest" gives "campaign_forest".
            AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading("campaign_" + App.Campaigns[App.UserInfo.CurrentCampaign].Identifier);

            App.UserInfo.Spells.Clear();
            foreach (var userSpell in message.Spells)
            {
                var spell = GameSpell.Create(userSpell);
                // Create can return null, and such spells are neither stored nor queued; kept
                // spells are keyed by their user-side id and queue the bundle named by the base
                // Identifier.
                if (spell == null) continue;
                App.UserInfo.Spells.Add(spell.User.Id, spell);
                AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(spell.Base.Identifier);
            }

            App.UserInfo.Units.Clear();
            foreach (var userUnit in message.Units)
            {
                var unit = GameUnit.Create(userUnit);
                if (unit == null) continue;
                
                App.UserInfo.Units.Add(unit.User.Id, unit);
                // Unit bundles are per evolve level: base Identifier "knight" at Evolve 2 queues
                // "knight-2".
                AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(unit.Base.Identifier + "-" + unit.User.Evolve);
            }
            
            App.UserInfo.Champions.Clear();
            foreach (var userChampion in message.Champions)
            {
                var champion = GameChampion.Create(userChampion);

                // Champions are keyed by the message's Id and queue the bundle named by the base
                // Identifier as a string.
                App.UserInfo.Champions.Add(userChampion.Id, champion);
                AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(champion.Base.Identifier.ToString());
            }

            // Units and then champions with no entry in App.BaseUnits or App.BaseChampions are
            // collected while scanning Values and removed only after each scan, not during the
            // enumeration.
            List<string> forRemoving = new List<string>();
            foreach (var unit in App.UserInfo.Units.Values)
            {
                if(!App.BaseUnits.ContainsKey(unit.Base.Id)) forRemoving.Add(unit.User.Id);
            }
            foreach (var s in forRemoving)
            {
                App.UserInfo.Units.Remove(s);
            }
            
            foreach (var champion in App.UserInfo.Champions.Values)
            {
                if(!App.BaseChampions.ContainsKey(champion.Base.Id)) forRemoving.Add(champion.User.Id);
            }
            foreach (var s in forRemoving)
            {
                App.UserInfo.Champions.Remove(s);
            }

            // Artifacts are cleared even when message.Artifacts is null, so a null list leaves the
            // user with none. Each artifact key is looked up in App.BaseArtifacts: a found one
            // queues the bundle named by its base Identifier, and a missing one logs an error.
            // AddArtifacts has already received the whole list in either case.
            App.UserInfo.Artifacts.Clear();

            if (message.Artifacts != null)
            {
                App.UserInfo.AddArtifacts(message.Artifacts);
                foreach (var artifact in message.Artifacts)
                {
                    Artifact baseArtifact;
                    if (App.BaseArtifacts.TryGetValue(artifact.Key, out baseArtifact))
                    {
                        AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(baseArtifact.Identifier);
                    }
                    else
                    {
                        Debug.LogError("No artifact with id " + artifact.Key);
                    }
                }
            }
        }
    }
}
