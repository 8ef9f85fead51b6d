/*
 * Runs one pooled visual effect through its life: it is placed, played, fires its apply callback
 * once after a delay, and returns to its pool. A caller goes through the public PlayAnimation.
 * That call waits for the target unit's common init if needed, then places and starts the child
 * EffectAnimationPlayer. After that, Update drives two timers. One fires EffectApply after
 * _effectDelay seconds. The other calls Remove after _duration seconds, unless the effect is
 * looping. Remove stops the player, and the player's completion callback calls RemoveObject, which
 * puts the instance back into ExpandablePool. Init resets the flags for reuse.
 */
using System;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core.Pool;
using Minonix.Core.Logger;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.Effects.Animation
{
    [AddComponentMenu("Minonix/Battle/Effect Animation")]
    public class EffectAnimation : MonoBehaviour, IItemPool<EffectAnimation>
    {
        public enum EffectAnimationType
        {
            None,
            Target,
            Common
        }

        [Space(10)]
        [SerializeField]
        private float _duration = 3f;

        [SerializeField]
        private EffectAnimationType _effectAnimationType;

        [SerializeField]
        private string _defaultSoundId;

        private EffectAnimationPlayer _effectAnimationPlayer;

        /// <summary>
        /// A looping effect is never removed by Update and stays parented to its target after
        /// apply, so something else must call Remove.
        /// </summary>
        [SerializeField]
        private bool _looping;

        /// <summary>
        /// Seconds from play until EffectApply fires the callback.
        /// </summary>
        [SerializeField]
        private float _effectDelay;

        [SerializeField]
        private bool _ignoreChampionAsTarget;

        /// <summary>
        /// When set, a Target effect played for the right side keeps its rotation instead of being
        /// turned 180 degrees.
        /// </summary>
        [SerializeField]
        private bool _ignoreRotation;

        private float _endTime;

        /// <summary>
        /// True from the end of PlayAnimation until Remove; Update and Remove do nothing while
        /// false.
        /// </summary>
        private bool _playing;

        /// <summary>
        /// Set once EffectApply has run for the current play, so the callback fires at most once
        /// per play.
        /// </summary>
        private bool _effectApplyNotify;

        private float _effectApplyTime;

        /// <summary>
        /// Callback given to PlayAnimation; it is cleared before being invoked and again in
        /// RemoveObject.
        /// </summary>
        private event Action<EffectAnimation> EffectApplyEvent;

        public bool IsPlaying
        {
            get
            {
                return this._playing;
            }
        }

        public float EffectDelay
        {
            get
            {
                return this._effectDelay;
            }
        }

        public string DefaultSoundId
        {
            get
            {
                return this._defaultSoundId;
            }
        }

        public bool Looping
        {
            get
            {
                return this._looping;
            }
        }

        public string AnimationName { get; private set; }

        public IBattleField BattleField { get; set; }


        /// <summary>
        /// The name and callback are stored at once, but placing and playing may be deferred until
        /// the target's CommonInitEvent fires. With a null target nothing is waited for.
        /// </summary>
        public void PlayAnimation(string animationName, BattleFieldSide side, IUnitController target = null, Action<EffectAnimation> effectApplyAction = null)
        {
            AnimationName = animationName;
            EffectApplyEvent = effectApplyAction;

            if (target == null || target.View.IsCommonInit)
            {
                PlayAnimation(side, target);
            }
            else
            {
                Minonix.Utils.Logger.LogService.Log(this, LogType.BattleLog, "Wait when unit {0} complete common init.", target.Transform.name);
                // The lambda captures side and target and runs the private PlayAnimation when the
                // unit's view finishes common init.
                target.View.CommonInitEvent += () => PlayAnimation(side, target);
            }

        }

        /// <summary>
        /// If the effect was removed before its delay ran out, EffectApply runs first so the
        /// callback still fires. The object is detached and _playing is cleared before the player
        /// stops. The player's completion callback then returns this instance to the pool.
        /// </summary>
        public void Remove()
        {
            if (this._playing)
            {
                if (!_effectApplyNotify)
                {
                    EffectApply();
                }

                transform.parent = null;
                this._playing = false;
                this._effectAnimationPlayer.Stop(delegate
                {
                    this.RemoveObject();
                });
            }
        }

        /// <summary>
        /// A Common effect only turns the child player to face the side. A Target effect is
        /// parented to the unit, with worldPositionStays false, and moved to the local offset from
        /// EffectAnimationPlayer.Init. Any other type, or a Target effect with a null target, is
        /// played where it is. Both timers are then set from Time.time.
        /// </summary>
        private void PlayAnimation(BattleFieldSide side, IUnitController target)
        {
            if (this._effectAnimationType == EffectAnimationType.Common)
            {
                // Rotation is reset to zero on either side, so repeated plays never add up to more
                // than 180 degrees and a pooled one last played for the right side faces left again.
                this._effectAnimationPlayer.transform.eulerAngles = Vector3.zero;
                if (side == BattleFieldSide.Right)
                {
                    this._effectAnimationPlayer.transform.Rotate(0, 180, 0);
                }
            }
            else if (this._effectAnimationType == EffectAnimationType.Target && target != null)
            {
                transform.SetParent(target.Transform, false);
                var localPosition = this._effectAnimationPlayer.Init(target);
                transform.localPosition = localPosition;
                // The root rotation is reset before the 180-degree turn, so a pooled instance does
                // not keep a turn from an earlier play.
                if (side == BattleFieldSide.Right && !_ignoreRotation)
                {
                    transform.eulerAngles = Vector3.zero;
                    transform.Rotate(0, 180, 0);
                }
            }

            this._effectAnimationPlayer.Play();
            this._endTime = Time.time + this._duration;
            this._effectApplyTime = Time.time + _effectDelay;
            // If the end time is not more than 0.01 s past the apply time, it is pushed 0.02 s
            // later. For example, duration 1 and delay 1 give end t+1 and apply t+1, so end
            // becomes t+1.02.
            if (_endTime <= (_effectApplyTime + 0.01f))
            {
                _endTime = _endTime + 0.02f;
            }
            // The flags are set last, so Update only starts the timers once everything above is
            // done.
            _effectApplyNotify = false;
            this._playing = true;
        }

        private void Awake()
        {
            // The player must sit on a direct child named "animation"; otherwise an error is
            // logged here.
            var animationPlayerContainer = transform.Find("animation");
            if (animationPlayerContainer != null)
            {
                this._effectAnimationPlayer = animationPlayerContainer.GetComponent<EffectAnimationPlayer>();
            }

            if (this._effectAnimationPlayer == null)
            {
                Minonix.Utils.Logger.LogService.Error(this, LogType.Game,
                    string.Format("effect animation '{0}' effect animation player is missing.", name));
            }
        }

        private void Update()
        {
            if (this._playing)
            {
                // The apply check comes before the removal check, so if both times have passed in
                // the same frame the callback fires first.
                if (!_effectApplyNotify && Time.time > _effectApplyTime)
                {
                    EffectApply();
                }

                if (!_looping && Time.time > this._endTime)
                {
                    Remove();
                }
            }
        }

        /// <summary>
        /// A non-looping effect is detached so it no longer follows its target after apply. The
        /// callback is copied and cleared, and _effectApplyNotify is set, before invoking it. If
        /// the callback calls Remove again, EffectApply does not repeat.
        /// </summary>
        private void EffectApply()
        {
            if (!Looping)
            {
                transform.parent = null;
            }

            _effectApplyNotify = true;
            var cache = EffectApplyEvent;
            EffectApplyEvent = null;
            if (cache != null)
            {
                cache(this);
            }
        }

        public void RemoveObject()
        {
            EffectApplyEvent = null;
            // Returns this instance to the pool it came from; ExpandablePool must be set before
            // this is called.
            ExpandablePool.PutBack(this);
        }

        public ExpandablePoolItems<EffectAnimation> ExpandablePool { get; set; }

        /// <summary>
        /// Reset for reuse: clears both flags and detaches from any parent.
        /// </summary>
        public void Init()
        {
            _effectApplyNotify = false;
            _playing = false;
            transform.parent = null;
        }
    }
}
