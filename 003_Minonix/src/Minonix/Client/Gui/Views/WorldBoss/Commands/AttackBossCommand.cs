/*
 * Sends the player's chosen champion, guardians and spells to the server as a world boss attack
 * and, on success, updates the local boss record and opens the fight scene. Execute collects the
 * selected army from SelectArmyData, reports two statistics events, then starts the network call.
 * The ids it collects are kept in fields so the success callback can mark them as used. Retain
 * holds the command open across the request, and each callback calls Release.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsResult;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Scene.Context;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Client.Gui.Views.WorldBoss.Popups.BossWin;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using strange.extensions.command.impl;

namespace Minonix.Client.Gui.Views.WorldBoss.Commands
{
    public sealed class AttackBossCommand : Command
    {
        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        [Inject]
        [UsedImplicitly]
        public SelectArmyData Data { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        [Inject]
        [UsedImplicitly]
        public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

        /// <summary>
        /// Set in Execute and read in OnAttackBossSuccess, so the ids marked as used match the ids
        /// that were sent.
        /// </summary>
        private int _usedChampionId;
        private List<ObjectId> _usedUnits;
        private List<ObjectId> _usedSpells;

        public override void Execute()
        {
            // Keeps the command alive until one of the network callbacks calls Release.
            Retain();

            App.BattleSettings = null;

            // Only the first selected champion is used, and it is identified by its base id.
            _usedChampionId = Data.Champions.Find(c => c.Selected).Champion.BaseId;
            // Guardians and spells share the Army list, so the type check splits them into the two
            // id lists the request needs.
            var usedGuardians = Data.Army.FindAll(a => a is SelectGuardianData && a.Selected);
            _usedUnits = new List<ObjectId>();
            usedGuardians.ForEach(u => _usedUnits.Add(u.ObjectId));
            var usedSpells = Data.Army.FindAll(a => a is SelectSpellData && a.Selected);
            _usedSpells = new List<ObjectId>();
            usedSpells.ForEach(s => _usedSpells.Add(s.ObjectId));

            SendStatisticEventSignal.Dispatch(StatisticsEventType.WorldBossClickStartChampion, _usedChampionId);
            // Reports the card count; for example, 3 guardians and 2 spells send 5.
            SendStatisticEventSignal.Dispatch(StatisticsEventType.WorldBossClickStartCard, _usedUnits.Count + _usedSpells.Count);

            NetworkManager.Instance.AttackBoss(_usedChampionId, _usedUnits, _usedSpells, OnAttackBossSuccess, OnAttackBossFail);
        }

        private void OnAttackBossSuccess(AttackBossSuccess success)
        {
            if (success.Reward != null)
            {
                // A success without a reward still updates the boss record below.
                App.UserInfo.ApplyReward(success.Reward);
            }

            var bossInfo = App.WorldBossInfo.BossInfo;
            bossInfo.UsedChampions.Add(_usedChampionId);
            bossInfo.UsedUnits.AddRange(_usedUnits);
            bossInfo.UsedSpells.AddRange(_usedSpells);

            // Adds the champion, spell and unit damage; for example, 100 from the champion, spells
            // of 30 and 20, and one unit of 50 give 200.
            var totalDamage = success.ChampionDamage;
            if (success.SpellsDamage != null)
            {
                success.SpellsDamage.ForEach(sd => { totalDamage += sd.Damage; });
            }

            if (success.UnitsDamage != null)
            {
                success.UnitsDamage.ForEach(ud => { totalDamage += ud.Damage; });
            }

            // Keeps the best single attack; MaxDamage only ever rises.
            bossInfo.MaxDamage = bossInfo.MaxDamage < totalDamage ? totalDamage : bossInfo.MaxDamage;
            // The league is read before and after the damage is added, so the event fires only
            // when this attack moves the total into a different league.
            var lastLeaugeIdentifier = App.Settings.BossSettings.GetIdentifierByScore(bossInfo.TotalDamage);
            bossInfo.TotalDamage += totalDamage;
            var newLeaugeIdentifier = App.Settings.BossSettings.GetIdentifierByScore(bossInfo.TotalDamage);
            if (lastLeaugeIdentifier != newLeaugeIdentifier)
            {
                SendStatisticEventSignal.Dispatch(StatisticsEventType.WorldBossNewLeague, newLeaugeIdentifier);
            }

            bossInfo.AttackTimestamp = App.CurrentTime;

            // Released before the scene loads, so the command does not depend on the scene switch.
            Release();

            ShowBossFightScene(success, totalDamage);
        }

        private void OnAttackBossFail(AttackBossFail fail)
        {
            // A failed attack changes no local state and only ends the command.
            Release();
        }

        /// <summary>
        /// Builds the per-card damage list for the result popup, with the spell flag set true for
        /// spells, and hands it to the BossFight scene.
        /// </summary>
        private void ShowBossFightScene(AttackBossSuccess result, int totalDamage)
        {
            var damages = new List<BossRewardsResultDamage>();
            if (result.UnitsDamage != null)
            {
                for (var i = 0; i < result.UnitsDamage.Count; i++)
                {
                    damages.Add(new BossRewardsResultDamage(result.UnitsDamage[i].UnitId, result.UnitsDamage[i].Damage, false));
                }
            }

            if (result.SpellsDamage != null)
            {
                for (var i = 0; i < result.SpellsDamage.Count; i++)
                {
                    damages.Add(new BossRewardsResultDamage(result.SpellsDamage[i].SpellId, result.SpellsDamage[i].Damage, true));
                }
            }

            // Sorts by damage from highest to lowest; for example, 50, 120 and 80 become 120, 80
            // and 50. List.Sort is not stable, so cards with equal damage may appear in any order.
            damages.Sort(delegate(BossRewardsResultDamage first, BossRewardsResultDamage second)
            {
                if (second.Damage > first.Damage)
                {
                    return 1;
                }

                if (second.Damage < first.Damage)
                {
                    return -1;
                }

                return 0;
            });

            var scene = SceneLoader.Instance.LoadScene("BossFight");
            scene.PushHandler(new AttackBossInfoHandler(new BossWinPopupData { TotalDamage = totalDamage, Reward = result.Reward, Damages = damages }));
        }
    }
}
