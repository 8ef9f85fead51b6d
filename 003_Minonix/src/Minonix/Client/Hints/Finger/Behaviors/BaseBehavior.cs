/*
 * Base for finger hint animations: stores the finger controller they drive and requires Play, Stop
 * and Dispose.
 */
using System;

namespace Minonix.Client.Hints.Finger.Behaviors
{
	public abstract class BaseBehavior : IBehavior, IDisposable
	{
		protected readonly IFingerController FingerController;

		public abstract void Play();

		public abstract void Stop(bool immediately);

		public abstract void Dispose();
		
		protected BaseBehavior(IFingerController fingerController)
		{
			this.FingerController = fingerController;
		}
	}
}
