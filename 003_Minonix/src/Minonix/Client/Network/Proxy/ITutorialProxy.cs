/*
 * Disposable proxy that sends tutorial progress as a string or marks the tutorial complete, with
 * success and failure callbacks.
 */
namespace Minonix.Client.Network.Proxy
{
	#region Imports
	using System;
	using Motor.Protocol.Messages;

	#endregion

	public interface ITutorialProxy : IDisposable
	{
		void UpdateProgress(string data, Action<UpdateTutorialProgressSuccess> succeed, Action<UpdateTutorialProgressFail> failed);

		void CompleteTutorial(Action<CompleteTutorialSuccess> succeed, Action<CompleteTutorialFail> failed);
	}
}
