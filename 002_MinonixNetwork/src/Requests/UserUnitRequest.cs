/*
 * Request for one user unit by id, with a GetNextEvolve flag; its attribute and its Event property
 * both carry Events.GetUserUnit.
 */
using Indigo.Network.Shared;
using Minonix.Network;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.GetUserUnit)]
    public class UserUnitRequest : IRequest
    {
        public int Event { get { return Events.GetUserUnit; } }
		
		public string UserUnitId { get; set; }
		
		public bool GetNextEvolve { get; set; }
    }
}
