/*
 * Sends a single world-boss attack request over the shared client and hands the typed success or
 * fail reply to the caller.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Network;
using Motor.Client.Network;
using Motor.Protocol.Messages;
using Motor.Shared;

namespace Minonix.Client.Network.Proxy.WorldBoss
{
    public class WorldBossProxy : NetworkProxy, IWorldBossProxy
    {
        public WorldBossProxy(MotorClient client) : base(client)
        {
        }

        public void AttackBoss(int championId, List<ObjectId> units, List<ObjectId> spells, Action<AttackBossSuccess> succeed,
            Action<AttackBossFail> failed)
        {
            // The champion id and the unit and spell id lists are sent together, so the attack is
            // accepted or rejected as one request.
            AttackBoss requestMessage = new AttackBoss()
            {
                ChampionId = championId,
                Units = units,
                Spells = spells
            };
            this.Client.SendMessage<AttackBossSuccess,AttackBossFail>(requestMessage, (sender, success) =>
            {
                succeed(success);
            },(sender, fail) =>
            {
                failed(fail);
            });
        }
    }
}
