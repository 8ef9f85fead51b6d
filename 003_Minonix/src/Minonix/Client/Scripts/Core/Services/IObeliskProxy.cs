/*
 * Obelisk access that lists obelisks synchronously and draws one, identified either by int or by
 * ObjectId, passing the result to a callback.
 */
namespace Minonix.Client.Scripts.Core.Services
{
	#region Using Directives

	using Motor.Protocol.Messages;
	using System;
	using System.Collections.Generic;
	using Motor.Shared;

	#endregion

	public interface IObeliskProxy
	{
		#region All Methods

		IEnumerable<Obelisk> GetObelisks();
		
		void DrawObelisk(int obeliskId, Action<ObeliskDrawResult> complete);

		void DrawObelisk(ObjectId obeliskId, Action<ObeliskDrawResult> complete);

		#endregion
	}
}
