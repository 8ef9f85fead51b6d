/*
 * Effect element that plays and stops the ParticleSystem on its GameObject, children included.
 * RequireComponent makes sure the system exists for Awake to cache.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Effects.Animation
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleAnimationElement : EffectAnimationElement
    {
        private ParticleSystem _particleSystems;

        private void Awake()
        {
            _particleSystems = GetComponent<ParticleSystem>();
        }

        public override void Play()
        {
            base.Play();
            _particleSystems.Play(true);
        }

        /// <summary>
        /// Particles are stopped before the base deactivates the object and calls onComplete.
        /// </summary>
        public override void Stop(Action onComplete)
        {
            _particleSystems.Stop(true);
            base.Stop(onComplete);
        }
    }
}
