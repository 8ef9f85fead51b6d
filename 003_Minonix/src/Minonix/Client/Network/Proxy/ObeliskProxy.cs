/*
 * Requests a draw from an obelisk, named either by an int id or by an ObjectId, and passes the
 * success or fail reply to the caller.
 */
using System;
using Motor.Client.Network;
using Motor.Protocol.Messages;
using Motor.Shared;

namespace Minonix.Client.Network.Proxy
{
	public sealed class ObeliskProxy : NetworkProxy, global::Network.Proxy.IObeliskProxy
	{
		public ObeliskProxy(MotorClient client) : base(client)
		{
		}

		public void GetObeliskItem(int obeliskId, Action<DrawObeliskSuccess> succeed, Action<DrawObeliskFail> failed)
		{
			var request = new DrawObelisk { ObeliskId = obeliskId };

			Client.SendMessage<DrawObeliskSuccess, DrawObeliskFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}

		public void GetObeliskItem(ObjectId obeliskId, Action<DrawObeliskSuccess> succeed, Action<DrawObeliskFail> failed)
		{
			// This overload sets PromoObeliskId instead of ObeliskId; both overloads otherwise use
			// the same request and reply types.
			var request = new DrawObelisk { PromoObeliskId = obeliskId };

			Client.SendMessage<DrawObeliskSuccess, DrawObeliskFail>(request, (sender, message) =>
			{
				succeed(message);
			}, (sender, message) =>
			{
				failed(message);
			});
		}
	}
}
