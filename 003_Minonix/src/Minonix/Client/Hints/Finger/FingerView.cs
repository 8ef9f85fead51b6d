/*
 * Drives an on-screen hint finger: it is positioned, shown, hidden and tweened between points, and
 * an Animator plays its touch and lift states. Move starts a DOTween tween and raises Moved when
 * it completes, while Touched and Ended are passed on from the helper's events, subscribed in
 * Awake and dropped in OnDestroy.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Hints.Finger
{
	public class FingerView : MonoBehaviour, IFingerView
	{
		#region IFingerView implementation

		public event Action Moved;
		public event Action Touched;
		public event Action Ended;

		public void SetPosition(Vector3 position, Space relativeTo)
		{
			switch(relativeTo)
			{
			case Space.World:
				// Keeps the current depth so that only x and y change; for example, (3,4,99) lands
				// at (3,4,current z).
				position.z = transform.position.z;
				transform.position = position;
				break;
			case Space.Self:
				position.z = transform.localPosition.z;
				transform.localPosition = position;
				break;
			}
		}

		public void Show() { gameObject.SetActive(true); }
		public void Hide()
		{
			gameObject.SetActive(false);
			// Kills tweens targeting this transform, so an unfinished Move never raises Moved.
			DOTween.Kill(transform);
		}

		public void Touch() { _animator.Play(StartStateName); }
		public void Lift() { _animator.Play(FinalStateName); }

		public void Move(Vector3 endPosition, Space relativeTo)
		{
			Tweener tween;
			switch(relativeTo)
			{
			case Space.World:
				endPosition.z = transform.position.z;
				tween = transform.DOMove(endPosition, MoveTime);
				break;
			case Space.Self:
				// Self mode keeps the local z, matching SetPosition.
				endPosition.z = transform.localPosition.z;
				tween = transform.DOLocalMove(endPosition, MoveTime);
				break;
			default: 
				return;
			}

			// Moved is raised only if the tween runs to completion.
			tween.OnComplete(() =>
			{
				if (Moved != null)
					Moved();
			});
		}

		#endregion

		private const string StartStateName = "Cursor_Start";
		private const string FinalStateName = "Cursor_end";
		private const float MoveTime = 0.3f;
		private const float WaitTime = 0.5f;

		#region Inspector

		[UsedImplicitly] [SerializeField] private Animator _animator;
		[UsedImplicitly] [SerializeField] private FingerEventHelper _eventHelper;

		#endregion

		#region MonoBehaviour

		[UsedImplicitly]
		private void Awake()
		{
			_eventHelper.Touched += InvokeTouched;
			_eventHelper.Ended += InvokeEnded;
		}

		[UsedImplicitly]
		private void OnDestroy()
		{
			_eventHelper.Touched -= InvokeTouched;
			_eventHelper.Ended -= InvokeEnded;
		}

		#endregion

		#region Private

		private void InvokeTouched()
		{
			if (Touched != null)
				Touched();
		}

		private void InvokeEnded()
		{
			if (Ended != null)
				Ended();
		}

		#endregion
	}
}
