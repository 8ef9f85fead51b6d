/*
 * Mission service contract: fetch reward info, start a mission, optionally flagged as a tutorial
 * (false by default), and finish a normal or clan mission, with the battle reward delivered
 * through a callback.
 */
using System;
using Minonix.Client.Common.Models;
using Motor.Protocol.Messages;
using Network.Proxy;

namespace Scripts.Core.Services
{
    public interface IMissionProxy
    {
        void GetMissionRewardInfo( int missionId,
            Action<GetMissionRewardInfoSuccess> succeed,
            Action<GetMissionRewardInfoFail> failed );

        void MissionStart( int missionId, Action succeed, Action failed, bool isTutorial = false );

        void MissionFinish( MissionModel mission, MissionResult result, Action<BattleReward> complete );

        void ClanMissionFinish( MissionResult result, Action<BattleReward> complete );
    }
}
