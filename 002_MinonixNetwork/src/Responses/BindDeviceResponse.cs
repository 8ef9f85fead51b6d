/*
 * Carries an id string and a BindDeviceResultType under the BindDevice code.
 */
using System;
using Minonix.Common.Types;

namespace Minonix.Network.Responses
{
	public class BindDeviceResponse : ResponseBase
	{
		public override int Event
		{
			get
			{
				return Events.BindDevice;
			}
		}

		public String Id { get; set; }
		public BindDeviceResultType Result { get; set; }
	}
}
