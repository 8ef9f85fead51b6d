/*
 * Declares the central application facade. It exposes build info, run mode, settings, user data,
 * player, PvP, clan and world boss info, battle setup, endpoints and the game factory. It also
 * offers restart, web logging, card loading, user initialization and clock sync. The battle inputs
 * BattleSettings, MissionTestResponse and StoneBoardSet are settable, so whatever sets up a battle
 * writes them here for other IApp readers.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.GameEvents.WorldBoss;
using Minonix.Client.Core.Domain;
using Minonix.Client.Core.Services;
using Minonix.Client.Factory;
using Minonix.Client.Localization.Locale;
using MissionTestResponse = Minonix.Network.Responses.MissionTestResponse;
using PvpInfo = Minonix.Client.Common.Models.PvpInfo;
using Motor.Protocol.Authentication;
using Motor.Protocol.Messages;
using Motor.Shared;
using UnityEngine;
using Common.Models.Clans;

namespace Minonix.Client.Core
{
    public interface IApp
    {
        string DefaultName { get; }
       
        IBuildData BuildData { get; }
        BuildInfo BuildInfo { get; }
        
        AppMode Mode { get; set; }
        bool IsDebug { get; set; }

        ISettings Settings { get; }

        IUserData UserData { get; set; }
        LocaleInfo DeviceLocale { get; }
        
        bool IsTutorialMode { get; set; }

        List<Obelisk> Obelisks { get; set; }
        
        UserInfo UserInfo { get; }
        PvpInfo PvpInfo { get; }
        WorldBossEventInfo WorldBossInfo { get; }
        ClanInfo ClanInfo { get; set; }

        LoginSuccess.PvpSession PvpSession { get; set; }
        
        BaseBattleSettings BattleSettings { get; set; }
        MissionTestResponse MissionTestResponse { get; set; }
        /// <summary>
        /// A rectangular two-dimensional array, indexed as StoneBoardSet[a, b].
        /// </summary>
        IStoneModel[,] StoneBoardSet { get; set; }
        GameChampion PlayerChampion { get; }
        
        Endpoints Endpoints { get; set; }
        GameFactory GameFactory { get; }
        bool AllowSceneActivation { get; set; }
        Vector2 BattleShift { get; set; }

        /// <summary>
        /// Read-only; SyncTime, which takes a server UTC time, is the interface's only way to
        /// adjust the clock.
        /// </summary>
        DateTime CurrentTime { get; }
        /// <summary>
        /// Write-only: there is no getter, so callers cannot read the value back.
        /// </summary>
        bool NeverSleep { set; }

        int MailBoxCount { get; }
        
        DateTime StartTime { get; }
        
        Bye.ByeReason? ByeReason { get; set; }
        
        bool LogAvailable { get; }
        
        void Restart();
        /// <summary>
        /// type defaults to LogType.Log and trace to null, so LogToWeb(message) sends a
        /// normal-level entry with no stack trace.
        /// </summary>
        void LogToWeb(string message, LogType type = LogType.Log, string trace = null);
        void LoadUserCards();
        void InitUser (InitUserProfileSuccess message);
        void SyncTime(DateTime serverUtcDateTime);
    }
}
