/*
 * Plays an attack effect from an assigned ParticleSystem and destroys its GameObject five seconds
 * later. Without a ParticleSystem, Awake logs an error and destroys the object, and Play does
 * nothing.
 */
using UnityEngine;
using Minonix.Utils.Logger;

namespace Minonix.Client.Battle.AttackEffects
{
    public class ParticleSystemBasedAttackEffect : AttackEffect
    {
        [SerializeField]
        private ParticleSystem _particleSystem;

        private bool _isValid;

        public override void Play()
        {
            if (!_isValid)
            {
                return;
            }

            _particleSystem.Play();
            Destroy(gameObject, 5f);
        }

        private void Awake()
        {
            if (_particleSystem == null)
            {
                LogService.Error(this, Minonix.Core.Logger.LogType.Game, "Particle system is null.");
                Destroy(gameObject);
            }
            else
            {
                _isValid = true;
            }
        }

        private void Update()
        {
            // Pressing M in any frame mirrors this effect's transform through
            // AttackEffectsManager.MirrorEffect, with false as the second argument.
            if (Input.GetKeyDown(KeyCode.M))
            {
                AttackEffectsManager.MirrorEffect(transform, false);
            }
        }
    }
}
