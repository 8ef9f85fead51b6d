/*
 * Base for the parts of an effect animation. Play shows the GameObject and Stop hides it and calls
 * onComplete at once. Update passes the frame's delta time to OnUpdate so subclasses can run their
 * own per-frame logic.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Effects.Animation
{
    public abstract class EffectAnimationElement : MonoBehaviour
    {
        public virtual void Play()
        {
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Completion is synchronous here; subclasses that need to wait override this and call the
        /// base later.
        /// </summary>
        public virtual void Stop(Action onComplete)
        {
            this.gameObject.SetActive(false);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// Unity calls Update only while the GameObject is active, so OnUpdate stops once Stop has
        /// deactivated it.
        /// </summary>
        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnUpdate(float deltaTime)
        {
        }
    }
}
