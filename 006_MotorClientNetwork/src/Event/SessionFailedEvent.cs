using System;

namespace Motor.Client.Network.Event
{
	public class SessionFailedEvent : EventArgs
	{
		public enum FailedReason
		{
			Internal,
			Logical,
			Timeout,
			InvalidConnectParam
		}

		/// <summary>
		/// The exception may describe the failure; the reason says which kind of failure occurred.
		/// </summary>
		public SessionFailedEvent(FailedReason reason, Exception exception)
		{
			Reason = reason;
			Exception = exception;
		}

		public FailedReason Reason { get; set; }
		public Exception Exception { get; private set; }
	}
}
