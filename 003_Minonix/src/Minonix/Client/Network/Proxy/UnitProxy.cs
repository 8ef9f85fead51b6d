/*
 * Sends unit requests (upgrade, evolve, and queries for next-level or next-evolution info) over
 * the shared client. Most methods send one request keyed by the unit's ObjectId and hand the typed
 * success or fail reply straight to the caller. The tutorial evolve call needs no id and unwraps
 * its replies before passing them on.
 */
using Minonix.Client.Core.Domain;
using Motor.Client.Network;
using Motor.Protocol.Messages;
using Motor.Shared;
using System;

namespace Minonix.Client.Network.Proxy
{
    public sealed class UnitProxy : NetworkProxy, IUnitProxy
    {
        public UnitProxy(MotorClient client)
            : base(client)
        {
        }        

        public void Upgrade(ObjectId id, Action<UpgradeUnitSuccess> succeed, Action<UpgradeUnitFail> failed)
        {
            var request = new UpgradeUnit {UnitId = id};
            this.Client.SendMessage<UpgradeUnitSuccess, UpgradeUnitFail>(request, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }

        public void Evolve(ObjectId id, Action<EvolveUnitSuccess> succeed, Action<EvolveUnitFail> failed)
        {
            var request = new EvolveUnit { UnitId = id };
            this.Client.SendMessage<EvolveUnitSuccess, EvolveUnitFail>(request, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }
        
        /// <summary>
        /// This is the only method that unwraps replies: success passes just message.Unit and
        /// failure passes just message.Reason, so callers never see the full reply messages.
        /// </summary>
        public void EvolveTutorialUnit(Action<UnitAddedResult> succeed, Action<EvolveTutorialUnitFail.FailedReason> failed)
        {
            EvolveTutorialUnit requestMessage = new EvolveTutorialUnit();
            this.Client.SendMessage<EvolveTutorialUnitSuccess, EvolveTutorialUnitFail>(requestMessage, (emitter, message) =>
            {
                succeed(message.Unit);
            }, (emitter, message) =>
            {
                failed(message.Reason);
            });
        }

        /// <summary>
        /// GetNextLevel and GetNextEvolve send the same GetUnitUpgradeInfo request and return the
        /// same reply types; here NextEvolution keeps its default, while GetNextEvolve sets it to
        /// true.
        /// </summary>
        public void GetNextLevel(ObjectId id, Action<GetUnitUpgradeInfoSuccess> succeed, Action<GetUnitUpgradeInfoFail> failed)
        {
            var request = new GetUnitUpgradeInfo { UnitId = id };
            this.Client.SendMessage<GetUnitUpgradeInfoSuccess, GetUnitUpgradeInfoFail>(request, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }

        public void GetNextEvolve(ObjectId id, Action<GetUnitUpgradeInfoSuccess> succeed, Action<GetUnitUpgradeInfoFail> failed)
        {
            // Setting NextEvolution is the only thing that separates this request from the one
            // GetNextLevel sends.
            var request = new GetUnitUpgradeInfo { UnitId = id, NextEvolution = true };
            this.Client.SendMessage<GetUnitUpgradeInfoSuccess, GetUnitUpgradeInfoFail>(request, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }
        
    }
}
