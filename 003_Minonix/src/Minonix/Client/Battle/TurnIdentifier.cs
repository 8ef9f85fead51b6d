/*
 * Plays a three-stage turn marker from particle systems. Start plays first, then idle after
 * _idleDelay seconds; on stop, idle ends and finish plays after _finishDelay seconds.
 * StartShortAnimation fires start and finish together with no delays.
 */
namespace Minonix.Client.Battle
{
	using System.Collections;
	using UnityEngine;

	public class TurnIdentifier : MonoBehaviour
	{
		[SerializeField] private ParticleSystem _startAnimation;
		[SerializeField] private ParticleSystem _idleAnimation;
		[SerializeField] private ParticleSystem _finishAnimation;
		[SerializeField] private float _idleDelay;
		[SerializeField] private float _finishDelay;

		public void StartAnimation()
		{
			// Stopping running coroutines first keeps a pending idle or finish step from firing
			// after the animation has been switched.
			StopAllCoroutines();
			StartCoroutine(StartAnimationCoroutine());
		}

		public void StopAnimation()
        {
			StopAllCoroutines();
			StartCoroutine(StopAnimationCoroutine());
        }

		public void StartShortAnimation()
		{
			_startAnimation.Play(true);
			_finishAnimation.Play(true);
		}

		private IEnumerator StartAnimationCoroutine()
		{
			ForceStop();
			_startAnimation.Play(true);
			if (_idleDelay > 0)
			{
				yield return new WaitForSeconds(_idleDelay);
			}

			_idleAnimation.Play(true);
		}

		private void ForceStop()
		{
			_startAnimation.Stop(true);
			_idleAnimation.Stop(true);
			_finishAnimation.Stop(true);
		}

		private IEnumerator StopAnimationCoroutine()
		{
			_idleAnimation.Stop(true);
			if (_finishDelay > 0)
			{
				yield return new WaitForSeconds(_finishDelay);
			}

			_finishAnimation.Play(true);
		}
	}
}
