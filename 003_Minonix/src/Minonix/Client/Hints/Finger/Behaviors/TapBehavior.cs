/*
 * Loops taps over a list of points: Play shows the finger at the first point, each Touched lifts
 * it after 0.5 s, and each Ended waits 0.3 s before moving to the next point and touching again.
 * Points are visited in order and wrap around to the first. Stop(true) ends the coroutines and
 * hides the finger at once, while Stop(false) sets a flag that makes the next step hide it.
 */
using System.Collections;
using Assets.Scripts.Common;
using UnityEngine;

namespace Minonix.Client.Hints.Finger.Behaviors
{
	public class TapBehavior : BaseBehavior
	{
		private readonly TapBehaviorSettings _settings;
		private int _currentPoint;
		
		private Coroutine _liftCoroutine;
		private Coroutine _loopCoroutine;
		
		private bool _stop;

		public TapBehavior(IFingerController fingerController, TapBehaviorSettings settings) : base(fingerController)
		{
			_settings = settings;

			this.FingerController.Touched += OnTouched;
			this.FingerController.Ended += OnEnded;
		}

		public override void Dispose()
		{
			StopCoroutines();

			this.FingerController.Touched -= OnTouched;
			this.FingerController.Ended -= OnEnded;
		}

		public override void Play()
		{
			_stop = false;
			// Starting at -1 makes the first SetNextPosition land on index 0.
			_currentPoint = -1;
			
			SetNextPosition();
			this.FingerController.Show();
		}

		public override void Stop(bool immediately)
		{
			if (immediately)
			{
				StopCoroutines();
				this.FingerController.Hide();
			}
			else
			{
				_stop = true;
			}
		}

		private void SetNextPosition()
		{
			_currentPoint++;

			// Wraps to the start, so with three points the order is 0, 1, 2, 0. With an empty
			// Points array the index read below throws IndexOutOfRangeException, so Points needs
			// at least one element.
			if (_currentPoint >= _settings.Points.Length)
			{
				_currentPoint = 0;
			}

			this.FingerController.SetPosition(_settings.Points[_currentPoint], _settings.RelativeTo);
		}
		
		private void OnTouched()
		{
			_liftCoroutine = GlobalCoroutineRunner.Instance.StartCoroutine(DelayedLiftCoroutine());
		}

		private IEnumerator DelayedLiftCoroutine()
		{
			yield return new WaitForSeconds(0.5f);
			this.FingerController.Lift();
		}

		private void OnEnded()
		{
			if (!_stop)
			{
				_loopCoroutine = GlobalCoroutineRunner.Instance.StartCoroutine(DelayedLoopCoroutine());
			}
			else
			{
				this.FingerController.Hide();
			}
		}

		private IEnumerator DelayedLoopCoroutine()
		{
			yield return new WaitForSeconds(0.3f);

			if (!_stop)
			{
				SetNextPosition();
				this.FingerController.Touch();
			}
			else
			{
				this.FingerController.Hide();
			}
		}

		private void StopCoroutines()
		{
			if (_liftCoroutine != null)
			{
				GlobalCoroutineRunner.Instance.StopCoroutine(_liftCoroutine);
			}

			if (_loopCoroutine != null)
			{
				GlobalCoroutineRunner.Instance.StopCoroutine(_loopCoroutine);
			}
		}
	}
}
