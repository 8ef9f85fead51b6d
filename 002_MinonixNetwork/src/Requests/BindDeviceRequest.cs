/*
 * Carries a temporary id, a login id and a platform value under the BindDevice code;
 * BindDeviceResponse returns an Id and a result.
 */
using Minonix.Common.Types;
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.BindDevice)]
	public class BindDeviceRequest : IRequest
	{
		public int Event
		{
			get
			{
				return Events.BindDevice;
			}
		}
		
		public string TempId { get; set; }
		public string LoginId { get; set; }
		public PlatformType Platform { get; set; }
	}
}
