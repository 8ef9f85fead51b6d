/*
 * Ping reply whose Time is filled only by Init; without that call Time stays 0.
 */
using System;

namespace Minonix.Network.Responses
{
	public class UserPingResponse : ResponseBase
	{
		public override int Event
		{
			get
			{
				return Events.UserPing;
			}
		}

		public double Time { get; private set; }

		public UserPingResponse Init()
		{
			// Counts whole DateTime ticks, so Time is seconds since DateTime's zero point. Init
			// returns this, so a reply can be built in one expression.
			Time = new TimeSpan(DateTime.UtcNow.Ticks).TotalSeconds;
			return this;
		}
	}
}
