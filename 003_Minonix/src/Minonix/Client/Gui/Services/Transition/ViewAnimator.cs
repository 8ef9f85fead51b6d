/*
 * Plays a list of ObjectTransitions in order and reports when all have finished. PlayCoroutine
 * counts the transitions that have a target, then for each one sets its start state, waits its
 * Delay and starts its tween. Each completion raises a count; when it equals the started count,
 * OnAnimationComplete fires and the count resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Minonix.Client.Gui.Services.Transition
{
	[ExecuteInEditMode]
	public class ViewAnimator : MonoBehaviour
	{
		public List<ObjectTransition> Transitions = new List<ObjectTransition>();

		public Action OnAnimationComplete;

		private int _countStartedAnimations = 0;
		private int _countCompltedAnimations = 0;

		public void Play()
		{
			StartCoroutine(PlayCoroutine());
		}

		public IEnumerator PlayCoroutine()
		{
			_countStartedAnimations = 0;
			for (int i = 0; i < Transitions.Count; ++i)
			{
				if (Transitions[i].IsHaveTarget())
					_countStartedAnimations++;
			}
			for (int i = 0; i < Transitions.Count; ++i)
			{

				if (Transitions[i].IsHaveTarget())
				{
					Transitions[i].SetInitParams();
					// DoAnimation returns right after starting the tween, so delays add up. Delays
					// of 0.5 and 0.5 start tweens at 0.5 and 1.0 seconds, and these overlap if the
					// durations are longer.
					yield return StartCoroutine(DoAnimation(Transitions[i]));
				}
			}
		}

		public void AddTransition()
		{
			var transition = new ObjectTransition();

			Transitions.Add(transition);
		}

		public void RemoveTransition(ObjectTransition transition)
		{
			Transitions.Remove(transition);
		}

		public IEnumerator DoAnimation(ObjectTransition transition)
		{
			yield return new WaitForSeconds(transition.Delay);
			transition.Play().setOnCompleteHandler(OnAnimationCompleteHandler);

		}

		public void OnAnimationCompleteHandler(AbstractGoTween tween)
		{
			_countCompltedAnimations++;
			if (_countStartedAnimations == _countCompltedAnimations)
			{
				if (OnAnimationComplete != null)
					OnAnimationComplete();

				_countCompltedAnimations = 0;
			}
		}
	}
}
