/*
 * Runs actions one after another on the global coroutine runner, each after its own random wait
 * between the min and max delay. Only one coroutine is pending at a time. Actions enqueued
 * meanwhile wait in the queue and are chained from the end of the running coroutine. Dispose stops
 * the pending wait and drops every queued action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using Minonix.Client.Core.Singleton;
using Minonix.Utils.Logger;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Minonix.Client.Battle.Emotions.AI
{
    public class Invoker : IDisposable
    {
        private readonly Queue<Action> _queue;
        private readonly float _minDelay;
        private readonly float _maxDelay;

        /// <summary>
        /// Non-null while a delayed action is pending; null together with an empty queue means the
        /// invoker is idle.
        /// </summary>
        private Coroutine _activeCoroutine;

        public Invoker(float minDelay, float maxDelay)
        {
            _minDelay = minDelay;
            _maxDelay = maxDelay;

            _queue = new Queue<Action>();
        }

        public void Dispose()
        {
            if (_activeCoroutine != null)
            {
                GlobalCoroutineRunner.Instance.StopCoroutine(_activeCoroutine);
            }

            _queue.Clear();
        }

        public void Enqueue(Action action)
        {
            // When idle, the action starts at once, though it still waits its random delay before
            // running.
            if (_queue.Count == 0 && _activeCoroutine == null)
            {
                DelayedInvoke(action);
            }
            else
            {
                _queue.Enqueue(action);
            }
        }

        private void DelayedInvoke(Action action)
        {
            // With the bounds used by BotBehaviorController, each wait falls between 1.5 and 3
            // seconds.
            var delay = Random.Range(_minDelay, _maxDelay);
            _activeCoroutine = GlobalCoroutineRunner.Instance.StartCoroutine(DelayedInvokeCoroutine(action, delay));
        }

        private IEnumerator DelayedInvokeCoroutine(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();

            // The next action starts its own wait only after the current one has run, so the
            // delays add up: three queued actions take between three times min and three times
            // max.
            if (_queue.Count > 0)
            {
                var next = _queue.Dequeue();
                DelayedInvoke(next);
            }
            else
            {
                _activeCoroutine = null;
            }
        }
    }
}
