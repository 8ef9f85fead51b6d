/*
 * Carries a list of integer artifact ids under the ArtifactSell code; ArtifactSellResponse answers
 * with a coin count.
 */
using System.Collections.Generic;
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.ArtifactSell)]
	public class ArtifactSellRequest : IRequest
	{
		public int Event
		{
			get { return Events.ArtifactSell; }
		}

		public List<int> ArtifactIds { get; set; }
	}
}
