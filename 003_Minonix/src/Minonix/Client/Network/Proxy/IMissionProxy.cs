/*
 * Starts a mission for a champion and finishes it with a MissionModel and a MissionResult. Each
 * call has typed success and failure callbacks, and the proxy is disposable.
 */
using System;
using Minonix.Client.Common.Models;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Network.Proxy
{
    public interface IMissionProxy : IDisposable
    {
        /// <summary>
        /// isTutorial has no default here, unlike ILoadMissionCommand.Execute, so every caller must
        /// pass it.
        /// </summary>
        void Start(int championId, int missionId, bool isTutorial, Action<StartMissionSuccess> succeed, Action<StartMissionFail> failed);
        void Finish(MissionModel mission, MissionResult result, Action<FinishMissionSuccess> succeed, Action<FinishMissionFail> failed);
    }
}
