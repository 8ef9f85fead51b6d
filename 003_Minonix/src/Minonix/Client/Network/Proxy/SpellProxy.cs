/*
 * Asks the server to evolve a spell, or for the cost of evolving it, by the spell's ObjectId. Each
 * typed reply goes to the caller's success or fail callback.
 */
using Motor.Shared;
using System;

using Motor.Client.Network;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
	public class SpellProxy : NetworkProxy, ISpellProxy
	{
		public SpellProxy(MotorClient client) : base(client)
		{
		}

		public void Evolve(ObjectId spellId, Action<EvolveSpellSuccess> succeed, Action<EvolveSpellFail> failed)
		{
			var request = new EvolveSpell
			{
				SpellId = spellId
			};

			Client.SendMessage<EvolveSpellSuccess, EvolveSpellFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}

        /// <summary>
        /// Sends a separate GetSpellEvolutionCost request carrying the same SpellId as Evolve; its
        /// reply types differ from Evolve's.
        /// </summary>
        public void GetEvolveCost(ObjectId spellId, Action<GetSpellEvolutionCostSuccess> succeed, Action<GetSpellEvolutionCostFail> failed)
        {
            var request = new GetSpellEvolutionCost
            {
                SpellId = spellId
            };

            Client.SendMessage<GetSpellEvolutionCostSuccess, GetSpellEvolutionCostFail>(request, (sender, message) =>
            {
                succeed(message);
            }, (sender, message) =>
            {
                failed(message);
            });
        }
	}
}
