/*
 * Abstract base for attack visuals on a GameObject; each subclass implements Play to start its
 * effect.
 */
using UnityEngine;

namespace Minonix.Client.Battle.AttackEffects
{
    public abstract class AttackEffect : MonoBehaviour
    {
        public abstract void Play();

        protected AttackEffect()
            : base()
        {
        }
    }
}
