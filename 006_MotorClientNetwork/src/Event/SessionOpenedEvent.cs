using System;

namespace Motor.Client.Network.Event
{
	public class SessionOpenedEvent : EventArgs
	{
		/// <summary>
		/// Carries no data; the event itself signals that the session opened.
		/// </summary>
		public SessionOpenedEvent()
		{
		}
	}
}
