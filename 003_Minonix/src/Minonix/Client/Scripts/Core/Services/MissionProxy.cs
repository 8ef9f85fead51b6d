/*
 * Handles the server side of campaign and clan-boss battles. MissionStart clears the current
 * battle settings, stamps special-quest timing, asks the server to start the mission, and builds
 * the battle from the reply. MissionFinish and ClanMissionFinish send the battle outcome and turn
 * the server's reward into a BattleReward for the caller. A won campaign mission also advances
 * campaign progress and replaces the stored obelisk list, after CheckDifference has updated the
 * new-card cache. A failed campaign finish completes with null, while ClanMissionFinish completes
 * with a reward object on every path.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using Motor.Model;

namespace Minonix.Client.Scripts.Core.Services
{
    public class MissionProxy : global::Scripts.Core.Services.IMissionProxy
    {
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        [UsedImplicitly]
        [Inject]
        public IHeroesAssetManager HeroesAssetManager { get; set; }

        [UsedImplicitly]
        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        /// <summary>
        /// An exception thrown while issuing the request opens the no-connection popup. The popup's
        /// retry action calls this method again with the same arguments. Failures the server
        /// reports go to the failed callback unchanged.
        /// </summary>
        public void GetMissionRewardInfo(int missionId, Action<GetMissionRewardInfoSuccess> succeed, Action<GetMissionRewardInfoFail> failed)
        {
            try
            {
                NetworkManager.Instance.GetMissionReward(missionId, succeed, failed);
            }
            catch (Exception)
            {
                global::Statics.GlobalErrorHandler.ShowNoConnectionPopup(() => this.GetMissionRewardInfo(missionId, succeed, failed));
            }
        }

        public void MissionStart(int missionId, Action succeed, Action failed, bool isTutorial = false)
        {
            // Cleared before anything else, so a start that fails leaves no settings from an
            // earlier battle behind.
            App.BattleSettings   = null;

            // The mission and its quest are used without null checks, so missionId must exist in
            // the campaign settings.
            Mission mission = Settings.CampaignSettings.GetMission(missionId);
            Quest   quest   = Settings.CampaignSettings.GetQuestById(mission.QuestId);

            // The special-mission timestamp is set locally before the server answers, so it stays
            // set even if the start fails.
            if (quest.IsSpecial)
            {
                App.PlayerChampion.UserChampion.SpecialMissionTimeStamp = App.CurrentTime;
            }


            NetworkManager.Instance.MissionStart(App.PlayerChampion.BaseId, missionId, isTutorial,
                                                 success =>
                                                 {
                                                     // A new BattleService is built for each start and
                                                     // initialised from the server reply. succeed runs
                                                     // only after initialisation returns.
                                                     BattleService battleService = new BattleService();
                                                     battleService.InitializeBattle(success, missionId, isTutorial);
                                                     succeed();
                                                 },
                                                 fail =>
                                                 {
                                                     LogService.Error(this, LogType.Network, "Couldn't start mission<{0}>: {1}", missionId, fail.Reason);
                                                     failed();
                                                 });
        }

        /// <summary>
        /// Applies the server reply to user info and then calls complete with a BattleReward. On
        /// failure complete receives null, so callers must handle a null reward.
        /// </summary>
        public void MissionFinish(MissionModel mission, MissionResult result, Action<BattleReward> complete)
        {
            NetworkManager.Instance.MissionFinish(mission, result, response =>
                                                                   {
                                                                       // The reward and level-up data are stored whether or
                                                                       // not the battle was won. Each missing numeric
                                                                       // amount becomes 0 through ??; the unit, champion,
                                                                       // spell and artifact lists are copied as returned.
                                                                       App.UserInfo.UpdateReward(response.MissionReward);
                                                                       App.UserInfo.LevelupRewards = response.LevelupRewards;
                                                                       BattleReward reward = new BattleReward
                                                                                             {
                                                                                                 IsWon           = result.IsVictory,
                                                                                                 Coins           = response.MissionReward.Coins           ?? 0,
                                                                                                 Energy          = response.MissionReward.Energy          ?? 0,
                                                                                                 Dust            = response.MissionReward.Dust            ?? 0,
                                                                                                 ChampionXP      = response.MissionReward.Xp              ?? 0,
                                                                                                 NewUnits        = response.MissionReward.Units,
                                                                                                 NewChampions    = response.MissionReward.Champions,
                                                                                                 NewSpells       = response.MissionReward.Spells,
                                                                                                 NewArtifactsAddedResult = response.MissionReward.Artifacts,
                                                                                                 Gems            = response.MissionReward.Gems            ?? 0,
                                                                                                 ManuallyStopped = result.ManuallyStopped,
                                                                                                 Champion        = result.Champion
                                                                                             };
                                                                       
                                                                       // Campaign progress, the mission's stars and the
                                                                       // quest reward are updated only for victories.
                                                                       if (result.IsVictory)
                                                                       {
                                                                           if (response.Obelisks != null)
                                                                           {
                                                                               // CheckDifference is called before the assignment,
                                                                               // while App.Obelisks still holds the old list. A
                                                                               // null obelisk list in the reply leaves the stored
                                                                               // list and the cache untouched.
                                                                               CheckDifference(App.Obelisks, response.Obelisks);
                                                                               App.Obelisks = response.Obelisks;
                                                                           }

                                                                           App.UserInfo.CampaignProgress.UpdateProgress(response.MissionIds);
                                                                           App.UserInfo.CampaignProgress.UpdateSpecialQuestProgress(response.OpensSpecialQuests);
                                                                           App.UserInfo.CampaignProgress.UpdateMissionResult(mission.MissionId, response.Stars);
                                                                           App.UserInfo.QuestReward = response.QuestReward;
                                                                       }

                                                                       // Only campaign battle settings carry a current
                                                                       // mission. The quest is looked up through that
                                                                       // mission, and a won special quest moves its
                                                                       // progress on by one mission.
                                                                       CampaignBattleSettings battleSetting = App.BattleSettings as CampaignBattleSettings;
                                                                       if (battleSetting != null)
                                                                       {
                                                                           var quest = Settings.CampaignSettings.GetQuestById(Settings.CampaignSettings.Missions[((CampaignBattleSettings) App.BattleSettings).CurrentMission.MissionId].QuestId);
                                                                           if (quest.IsSpecial && result.IsVictory)
                                                                           {
                                                                               App.UserInfo.CampaignProgress.GetSpecialQuestProgress(quest.Id).CurrentMission++;
                                                                           }
                                                                       }

                                                                       complete(reward);
                                                                   },
                                                                   failed =>
                                                                   {
                                                                       LogService.Error(this, LogType.Network, "Couldn't finish mission<{0}>: {1}", mission.MissionId, failed);
                                                                       complete(null);
                                                                   });
        }

        /// <summary>
        /// Sends the enemy champion's remaining HP to the server and always completes with a
        /// clan-boss BattleReward. TotalDamage is set from EnemyChampionHpLeft in all three
        /// branches. A null reward or a failure gives a reward carrying only the battle outcome. A
        /// real reward is first applied to user info, and its amounts are then copied in, with
        /// missing values as 0.
        /// </summary>
        public void ClanMissionFinish(MissionResult result, Action<BattleReward> complete)
        {
            NetworkManager.Instance.FinishClanBoss(result.EnemyChampionHpLeft,
                                               (UserReward reward) =>
                                               {
                                                   // A null reward counts as success with no loot: user
                                                   // info is not updated, and only the outcome fields
                                                   // are filled.
                                                   if (reward == null)
                                                   {
                                                       BattleReward defaultReward = new BattleReward
                                                                                               {
                                                                                                  IsWon           = result.IsVictory,
                                                                                                  ManuallyStopped = result.ManuallyStopped,                                                                                                  
                                                                                                  Champion        = result.Champion,
                                                                                                  IsClanBoss      = true,
                                                                                                  TotalDamage     = result.EnemyChampionHpLeft
                                                                                              };
                                                       complete(defaultReward);
                                                       return;
                                                   }

                                                   App.UserInfo.UpdateReward(reward);
                                                   BattleReward battleReward = new BattleReward
                                                                               {
                                                                                   IsWon           = result.IsVictory,
                                                                                   ManuallyStopped = result.ManuallyStopped,
                                                                                   Coins           = reward.Coins      ?? 0,
                                                                                   Energy          = reward.Energy     ?? 0,
                                                                                   Dust            = reward.Dust       ?? 0,
                                                                                   ChampionXP      = reward.Xp         ?? 0,
                                                                                   NewUnits        = reward.Units,
                                                                                   NewChampions    = reward.Champions,
                                                                                   NewSpells       = reward.Spells,
                                                                                   NewArtifactsAddedResult = reward.Artifacts,
                                                                                   Gems            = reward.Gems       ?? 0,
                                                                                   Champion        = result.Champion,
                                                                                   IsClanBoss      = true,
                                                                                   TotalDamage     = result.EnemyChampionHpLeft
                                                                               };

                                                   complete(battleReward);
                                               },
                                               (reason) =>
                                               {
                                                   // The failure is logged only as a warning and still
                                                   // completes with an outcome-only reward, so this
                                                   // method never passes null to complete.
                                                   LogService.Warning(this, LogType.Clans, "FinishClanBoss failed: {0}", reason);
                                                   BattleReward battleReward = new BattleReward
                                                                               {
                                                                                   IsWon           = result.IsVictory,
                                                                                   ManuallyStopped = result.ManuallyStopped,
                                                                                   Champion        = result.Champion,
                                                                                   IsClanBoss      = true,
                                                                                   TotalDamage     = result.EnemyChampionHpLeft
                                                                               };
                                                   complete(battleReward);
                                               });
        }

        /// <summary>
        /// Updates the new-card cache for obelisks. Each non-tutorial obelisk in the new list is
        /// saved as a new card, but only once the base tutorial is completed. Each non-tutorial
        /// obelisk in the old list is then removed. Because removal runs second, an id that appears
        /// in both lists is saved and then removed again.
        /// </summary>
        private void CheckDifference(List<Obelisk> oldObelisks, List<Obelisk> newObelisks)
        {
            foreach (Obelisk obelisk in newObelisks)
            {
                if (obelisk.IsTutorialObelisk) continue;
                if (App.UserInfo.BaseTutorialCompleted)
                {
                    // Promo obelisks are keyed by their promo id and all others by their id. The
                    // removal loop uses the same rule so the cache keys match.
                    NewCardsPublisher.Instance.SaveToCacheNewCard(obelisk.IsPromo ? obelisk.PromoId.ToString() : obelisk.Id.ToString(), SubscriberType.Obelisks);
                }
            }
            foreach (Obelisk obelisk in oldObelisks)
            {
                if (obelisk.IsTutorialObelisk) continue;
                NewCardsPublisher.Instance.RemoveCardIdFromCache(obelisk.IsPromo ? obelisk.PromoId.ToString() : obelisk.Id.ToString(), SubscriberType.Obelisks);
            }
        }
    }
}
