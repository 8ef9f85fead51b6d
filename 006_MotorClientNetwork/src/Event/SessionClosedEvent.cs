using System;

namespace Motor.Client.Network.Event
{
	/// <summary>
	/// Carries no data; the event itself signals that the session closed.
	/// </summary>
	public class SessionClosedEvent : EventArgs
	{
		public SessionClosedEvent()
		{
		}
	}
}
