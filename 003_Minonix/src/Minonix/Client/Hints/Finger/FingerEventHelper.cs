/*
 * Raises Touched or Ended when the matching public handler method is called.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Hints.Finger
{
	public class FingerEventHelper : MonoBehaviour
	{
		public event Action Touched;
		public event Action Ended;

		public void PressedAnimationEventHandler()
		{
			Touched?.Invoke();
		}

		public void FinalAnimationEventHandler()
		{
			Ended?.Invoke();
		}
	}
}
