/*
 * Wraps a finger view: commands such as Show, Move and Touch pass straight to it, and its Touched,
 * Moved and Ended events are re-raised for behaviors to react to. It holds one behavior at a time,
 * and Init stops and disposes the previous one before storing the new one. View subscriptions are
 * made in Awake and removed in Dispose, which also tears down the behavior.
 */
using System;
using Minonix.Client.Hints.Finger.Behaviors;
using JetBrains.Annotations;
using UnityEngine;
using Minonix.Utils.Logger;

namespace Minonix.Client.Hints.Finger
{
	public class FingerController : MonoBehaviour, IFingerController, IDisposable
	{
		public event Action Moved;
		public event Action Touched;
		public event Action Ended;

		[SerializeField] [UsedImplicitly] private FingerView _view;

		private IBehavior _behavior;

		public void Init(IBehavior behavior)
		{
			if (_behavior != null)
			{
				StopBehavior(true);
				_behavior.Dispose();
			}

			_behavior = behavior;
		}

		public void StartBehavior()
		{
			if (_behavior == null)
			{
				// Play is skipped and an error logged when Init has not supplied a behavior.
				LogService.Error(this, Minonix.Core.Logger.LogType.None, "behavior is not inited");
				return;
			}

			_behavior.Play();
		}

		public void StopBehavior(bool immediately)
		{
			// Requires a behavior set by Init, since there is no null check here.
			_behavior.Stop(immediately);
		}

		public void SetPosition(Vector3 position, Space relativeTo)
		{
			_view.SetPosition(position, relativeTo);
		}

		public void Show()
		{
			_view.Show();
		}

		public void Hide()
		{
			_view.Hide();
		}

		public void Touch()
		{
			_view.Touch();
		}

		public void Lift()
		{
			_view.Lift();
		}

		public void Move(Vector3 endPosition, Space relativeTo)
		{
			_view.Move(endPosition, relativeTo);
		}

		public void Dispose()
		{
			_view.Touched -= ViewOnTouched;
			_view.Moved -= ViewOnMoved;
			_view.Ended -= ViewOnEnded;

			if (_behavior != null)
			{
				StopBehavior(true);
				_behavior.Dispose();
			}
		}

		[UsedImplicitly]
		private void Awake()
		{
			_view.Touched += ViewOnTouched;
			_view.Moved += ViewOnMoved;
			_view.Ended += ViewOnEnded;
		}

		private void ViewOnTouched()
		{
			Touched?.Invoke();
		}
		
		private void ViewOnMoved()
		{
			Moved?.Invoke();
		}

		private void ViewOnEnded()
		{
			Ended?.Invoke();
		}
	}
}
