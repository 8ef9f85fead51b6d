/*
 * Single-call contract that connects and hands back a ConnectResponse.
 */
namespace Minonix.Client.Scripts.Core.Services
{
	using System;
	using Motor.Protocol.Authentication;

	public interface ISocialConnectService
	{
		void Connect(Action<ConnectResponse> complete);
	}
}
