/*
 * Forwards the shared play and stop calls of an effect element to a serialized DBPlayer. It
 * activates the GameObject before playing and stops the player before deactivating.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Effects.Animation
{
    public class DbAnimationElement : EffectAnimationElement
    {
        [SerializeField]
        private DBPlayer _dbPlayer;

        /// <summary>
        /// The base call runs first so the GameObject is active when _dbPlayer starts.
        /// </summary>
        public override void Play()
        {
            base.Play();
            _dbPlayer.Play();
        }

        public override void Stop(Action onComplete)
        {
            // _dbPlayer is stopped while the object is still active, then the base deactivates it
            // and runs onComplete.
            _dbPlayer.Stop();
            base.Stop(onComplete);
        }
    }
}
