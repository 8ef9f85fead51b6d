/*
 * Plays an attack effect through an assigned DBPlayer and destroys its GameObject five seconds
 * later. Awake checks the reference: if it is missing, it logs an error and destroys the object,
 * and Play then does nothing.
 */
using UnityEngine;
using Minonix.Utils.Logger;

namespace Minonix.Client.Battle.AttackEffects
{
    public class DragonBonesBasedAttackEffect : AttackEffect
    {
        [SerializeField]
        private DBPlayer _dbPlayer;

        private bool _isValid;

        public override void Play()
        {
            if (!_isValid)
            {
                return;
            }

            _dbPlayer.Play();
            Destroy(gameObject, 5f);
        }

        private void Awake()
        {
            if (_dbPlayer == null)
            {
                LogService.Error(this, Minonix.Core.Logger.LogType.Game, "Particle system is null.");
                Destroy(gameObject);
            }
            else
            {
                _isValid = true;
            }
        }
    }
}
