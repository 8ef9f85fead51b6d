/*
 * Carries an artifact base id and an amount under the ArtifactBuy code; ArtifactBuyResponse sends
 * back an ArtifactId and an Amount.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[Indigo.Network.Shared.NetworkEvent(Events.ArtifactBuy)]
	public class ArtifactBuyRequest: IRequest
	{
		public int Event
		{
			get { return Events.ArtifactBuy; }
		}

		public int ArtifactBaseId { get; set; }
        public int Amount { get; set; }
	}
}
