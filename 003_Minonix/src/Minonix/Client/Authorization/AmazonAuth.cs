/*
 * Amazon auth provider that reports a 10-second timeout and calls the failure callback
 * synchronously on every Authenticate call.
 */
using System;
using Motor.Protocol.Authentication;

namespace Minonix.Client.Authorization
{
	public sealed class AmazonAuth : IAuth
	{
		public float Timeout
		{
			get { return 10.0f; }
		}

		public void Authenticate(Action<AuthenticationData> succeed, Action<string> failed)
		{
			failed("Amazon auth not implemented.");
		}
	}
}
