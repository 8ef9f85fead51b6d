/*
 * Makes the AI opponent pause before resolving each card and before its final stone swap by
 * running the action in a coroutine on the player container view after a random delay. EndTurn
 * stops every coroutine on that view first, so a delayed action still pending at turn end never
 * runs.
 */
using System.Collections;
using Minonix.Client.Battle.Card;
using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Battle.Players
{
    public class NetworkAiPlayerController : AiPlayerController
    {
        private readonly PvpBotTimings _timings;

        public NetworkAiPlayerController(CardManager cardManager, PvpBotTimings timings)
            : base(cardManager)
        {
            _timings = timings;
        }

        protected override void ResolveNextCard()
        {
            PlayerContainerView.StartCoroutine(DelayCallAction(base.ResolveNextCard));
        }

        protected override void Finish()
        {
            PlayerContainerView.StartCoroutine(DelayCallAction(SwapStones));
        }

        public override void EndTurn()
        {
            PlayerContainerView.StopAllCoroutines();
            base.EndTurn();
        }

        private IEnumerator DelayCallAction(System.Action action)
        {
            float delay;
            if (_timings != null)
            {
                // Integer Random.Range(0, 100) returns 0 to 99, so a FastTurnProbability of 30
                // picks the fast range on 30 of 100 rolls.
                bool fastTurn = Random.Range(0, 100) < _timings.FastTurnProbability;
                float timeMin = fastTurn ? _timings.FastTurnTimeMin : _timings.SlowTurnTimeMin;
                float timeMax = fastTurn ? _timings.FastTurnTimeMax : _timings.SlowTurnTimeMax;
                delay = Random.Range(timeMin, timeMax);
            }
            else
            {
                delay = 0.0f;
            }

            // With no timings or a non-positive delay nothing is yielded, so the action runs
            // synchronously inside StartCoroutine.
            if (delay > 0.0f)
            {
                yield return new WaitForSeconds(delay);
            }

            if (action != null)
            {
                action();
            }
        }
    }
}
