/*
 * Loops a drag gesture on the finger: Play places it at the start point and shows it, and each
 * finger event then triggers the next step. Touched waits 0.3 s and then moves to the end point,
 * Moved lifts the finger, and Ended waits 0.3 s, returns to the start and touches again. A
 * non-immediate Stop only sets a flag, so the gesture in progress finishes and the finger hides at
 * the next step.
 */
using System.Collections;
using Assets.Scripts.Common;
using UnityEngine;

namespace Minonix.Client.Hints.Finger.Behaviors
{
	public class DragBehavior : BaseBehavior
	{
		private readonly DragBehaviorSettings _settings;
		
		private Coroutine _holdCoroutine;
		private Coroutine _loopCoroutine;
		
		/// <summary>
		/// Checked at every step so a graceful stop waits for the gesture in progress instead of
		/// cutting it off.
		/// </summary>
		private bool _stop;

		public DragBehavior(IFingerController fingerController, DragBehaviorSettings settings) : base(fingerController)
		{
			_settings = settings;

			// These subscriptions tie this instance to the controller until Dispose, so a behavior
			// that is replaced must be disposed to stop reacting.
			this.FingerController.Touched += OnTouched;
			this.FingerController.Moved += OnMoved;
			this.FingerController.Ended += OnEnded;
		}

		public override void Dispose()
		{
			StopCoroutines();

			this.FingerController.Touched -= OnTouched;
			this.FingerController.Moved -= OnMoved;
			this.FingerController.Ended -= OnEnded;
		}

		public override void Play()
		{
			_stop = false;

			this.FingerController.SetPosition(_settings.StartPos, _settings.RelativeTo);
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

		private void OnTouched()
		{
			if (!_stop)
			{
				_holdCoroutine = GlobalCoroutineRunner.Instance.StartCoroutine(HoldCoroutine());
			}
			else
			{
				this.FingerController.Lift();
			}
		}
		
		private void OnMoved()
		{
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

		private IEnumerator HoldCoroutine()
		{
			yield return new WaitForSeconds(0.3f);

			this.FingerController.Move(_settings.EndPos, _settings.RelativeTo);
		}
		
		private IEnumerator DelayedLoopCoroutine()
		{
			yield return new WaitForSeconds(0.3f);

			if (!_stop)
			{
				this.FingerController.SetPosition(_settings.StartPos, _settings.RelativeTo);
				this.FingerController.Touch();
			}
			else
			{
				this.FingerController.Hide();
			}
		}

		private void StopCoroutines()
		{
			if (_holdCoroutine != null)
			{
				GlobalCoroutineRunner.Instance.StopCoroutine(_holdCoroutine);
			}

			if (_loopCoroutine != null)
			{
				GlobalCoroutineRunner.Instance.StopCoroutine(_loopCoroutine);
			}
		}
	}
}
