/*
 * Carries spell ids as strings under the SpellSell code, unlike the integer ids that
 * ArtifactSellRequest carries.
 */
using System.Collections.Generic;
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.SpellSell)]
	public class SpellSellRequest : IRequest
	{
		public int Event
		{
			get { return Events.SpellSell; }
		}

		public List<string> UserSpellIdsList { get; set; }
	}
}
