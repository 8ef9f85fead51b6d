/*
 * Shared tutorial background layer. A block screen, whose level and collider gate input, is
 * combined with helpers that move chosen objects to a front depth, point at them with a finger or
 * arrow, and add glows. Steps register transforms with AddObjToTop or AddObjToTopWB, then call
 * Show, which raises the block and tweens each registered object to a z based on BackContentIndex.
 * Hide lowers the block, hides the finger, and ResetTopObj returns AddObjToTop objects to their
 * recorded z. The finger is created on first use, while pointers and glows are instantiated per
 * call and tracked until destroyed.
 */
using Minonix.Client.Battle;
using Minonix.Client.Common;
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Widgets;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Tutorials
{
    public class TutorialBackground : MonoBehaviour
    {
        [SerializeField]
        private BlockScreen _blockScreen;

        /// <summary>
        /// Base z for lifted content: Show places the i-th AddObjToTop item at BackContentIndex - i
        /// and every WB item at BackContentIndex - 2. As a public static field, a change applies to
        /// every instance.
        /// </summary>
        public static int BackContentIndex = -16;

        private AiFinger _aiFinger;
        private PointerAnimation _pointer;

        /// <summary>
        /// Parallel to _topContentPositions: index i in both lists refers to the same object, and
        /// only the recorded z is used when restoring.
        /// </summary>
        private readonly List<Transform> _topContent = new List<Transform>();
        private readonly List<Vector3> _topContentPositions = new List<Vector3>();

        /// <summary>
        /// Same pairing for WB items; ResetTopObj clears these lists without moving their items
        /// back.
        /// </summary>
        private readonly List<Transform> _topContentWB = new List<Transform>();
        private readonly List<Vector3> _topContentWBPositions = new List<Vector3>();

        /// <summary>
        /// Glows in creation order; PlayGlow addresses them by this index.
        /// </summary>
        private readonly List<GlowAnimation> _glowAnimations = new List<GlowAnimation>();

        public Collider Collider
        {
            get { return _blockScreen.Collider; }
        }

        /// <summary>
        /// Instantiated from the finger prefab on first access, parented under this object and then
        /// cached. Show and Hide both use it, so the first Show or Hide creates it even if no arrow
        /// was added.
        /// </summary>
        protected AiFinger AiFinger
        {
            get
            {
                if (_aiFinger == null)
                {
                    var fingerObj = Instantiate(HeroesAssetManager.Instance.GetAsset<GameObject>("Tutorial/AiFinger/AiFinger.prefab"));
                    fingerObj.transform.parent = transform;
                    _aiFinger = fingerObj.GetComponentInChildren<AiFinger>();
                }

                return _aiFinger;
            }
        }

        /// <summary>
        /// Records each transform with its current world position; with pulsing set, it first
        /// starts an endless scale tween. Adding the same transform twice stores it twice.
        /// </summary>
        public void AddObjToTop(Transform[] objs, bool pulsing = false)
        {
            for (var i = 0; i < objs.Length; i++)
            {
                if (pulsing)
                {
                    AddPulseAnimation(objs[i]);
                }

                _topContent.Add(objs[i]);
                _topContentPositions.Add(objs[i].position);
            }
        }

        public void AddObjToTopWB(params Transform[] objs)
        {
            for (var i = 0; i < objs.Length; i++)
            {
                _topContentWB.Add(objs[i]);
                _topContentWBPositions.Add(objs[i].position);
            }
        }

        /// <summary>
        /// Kills all tweens on each lifted object, including any pulse, and sets its z back to the
        /// recorded value while keeping the current x and y.
        /// </summary>
        private void ResetTopObj(float time)
        {
            if (_topContent.Count > 0)
            {
                for (var i = 0; i < _topContent.Count; i++)
                {
                    // Unity's overloaded null check also skips objects destroyed since they were
                    // added.
                    if (_topContent[i] != null)
                    {
                        Go.killAllTweensWithTarget(_topContent[i]);
                        _topContent[i].position = new Vector3(
                            _topContent[i].position.x,
                            _topContent[i].position.y,
                            _topContentPositions[i].z);
                    }
                }

                _topContent.Clear();
                _topContentPositions.Clear();
            }

            _topContentWB.Clear();
            _topContentWBPositions.Clear();
        }

        /// <summary>
        /// Passes the points straight to the finger; left at their defaults, to and space are zero.
        /// </summary>
        public void AddArrow(Vector3 from, Vector3 to = default(Vector3), Vector2 space = default(Vector2))
        {
            AiFinger.SetData(from, to, space);
        }

        /// <summary>
        /// Points at the target from the given direction: the finger starts offset units away on the
        /// side the arrow comes from.
        /// </summary>
        public void AddArrow(Vector3 target, float offset, ArrowDirection direction)
        {
            // Example with offset 2: Left gives space (2, 0), Right gives (-2, 0), Up gives (0,
            // -2), and any other direction falls through to (0, 2).
            var space = direction == ArrowDirection.Left ? new Vector2(offset, 0)
                : direction == ArrowDirection.Right ? new Vector2(-offset, 0)
                : direction == ArrowDirection.Up ? new Vector2(0, -offset)
                : new Vector2(0, offset);
            AiFinger.SetData(target, Vector3.zero, space);
        }

        /// <summary>
        /// Instantiates the glow prefab for the type, parents it to obj and appends it, so its
        /// PlayGlow index equals the list count before the call.
        /// </summary>
        public GlowAnimation AddGlowTo(TutorialContentType type, Transform obj)
        {
            GlowAnimation glow = null;
            switch (type)
            {
                case TutorialContentType.BigGlow:
                    glow =
                        Instantiate(HeroesAssetManager.Instance.GetAsset<GlowAnimation>("Tutorial/BigGlow.prefab"));
                    break;
                case TutorialContentType.SmallGlow:
                    glow = Instantiate(HeroesAssetManager.Instance.GetAsset<GlowAnimation>("Tutorial/SmallGlow.prefab"));
                    break;
            }

            glow.transform.parent = obj;
            // Centres the glow on obj in x and y and uses the new instance's world z as its local
            // z.
            glow.transform.localPosition = new Vector3(0, 0, glow.transform.position.z);

            _glowAnimations.Add(glow);

            return glow;
        }

        /// <summary>
        /// Indexes at or beyond the count are ignored.
        /// </summary>
        public void PlayGlow(int i)
        {
            if (_glowAnimations.Count > i)
            {
                _glowAnimations[i].Play();
            }
        }

        /// <summary>
        /// Destroys every glow still alive and empties the list, so glows added later are numbered
        /// from 0 again.
        /// </summary>
        public void DestroyGlow()
        {
            for (int i = 0; i < _glowAnimations.Count; i++)
            {
                if (_glowAnimations[i] != null)
                {
                    Destroy(_glowAnimations[i].gameObject);
                }
            }

            _glowAnimations.Clear();
        }

        /// <summary>
        /// Every AddPointer overload replaces _pointer without destroying the previous one, and
        /// PlayPointer, DeactivatePointer and DestroyPointer act only on the latest. Each new
        /// pointer starts deactivated.
        /// </summary>
        public PointerAnimation AddPointer(Transform obj, float angle)
        {
            _pointer =
                Instantiate(
                    HeroesAssetManager.Instance.GetAsset<PointerAnimation>("Tutorial/PointerArrow.prefab"));
            _pointer.transform.parent = obj;
            // Local z is the fresh instance's world z plus 1, and x and y are centred on obj.
            _pointer.transform.localPosition = new Vector3(0, 0, _pointer.transform.position.z + 1);
            _pointer.SetStartRotation(angle);
            DeactivatePointer();

            return _pointer;
        }

        public PointerAnimation AddPointer(Transform obj, float angle, Vector3 scaleVector3, float shiftY = 0)
        {
            _pointer =
                Instantiate(
                    HeroesAssetManager.Instance.GetAsset<PointerAnimation>("Tutorial/PointerArrow.prefab"));
            _pointer.transform.parent = obj;
            // shiftY moves the pointer along obj's local y, and the scale is passed to
            // SetStartRotation together with the angle.
            _pointer.transform.localPosition = new Vector3(0, shiftY, _pointer.transform.position.z + 1);
            _pointer.SetStartRotation(angle, scaleVector3);
            DeactivatePointer();

            return _pointer;
        }

        public PointerAnimation AddPointer(Vector2 position, float angle, Vector3 scaleVector3)
        {
            _pointer =
                Instantiate(
                    HeroesAssetManager.Instance.GetAsset<PointerAnimation>("Tutorial/PointerArrow.prefab"));
            _pointer.transform.parent = transform;
            // Parented to the background but placed at a fixed world z of -20 rather than attached
            // to a target.
            _pointer.transform.position = new Vector3(position.x, position.y, -20);
            _pointer.SetStartRotation(angle, scaleVector3);
            DeactivatePointer();

            return _pointer;
        }

        public void PlayPointer()
        {
            // Needs a pointer from AddPointer first, since _pointer is used without a null check.
            _pointer.Play();
        }

        public void DeactivatePointer()
        {
            _pointer.Deactivate();
        }

        /// <summary>
        /// Clears the reference even if the object is already gone, so a second call does nothing
        /// more.
        /// </summary>
        public void DestroyPointer()
        {
            if (_pointer != null)
            {
                Destroy(_pointer.gameObject);
            }

            _pointer = null;
        }

        /// <summary>
        /// Passes 0.01 when true and 0 when false to SetBlock, each with a time of 0, so there is
        /// no fade; the collider follows the flag.
        /// </summary>
        internal void SetBlockScreen(bool flag)
        {
            if (flag)
            {
                _blockScreen.SetBlock(0.01f, 0f);
            }
            else
            {
                _blockScreen.SetBlock(0f, 0f);
            }

            Collider.enabled = flag;
        }

        /// <summary>
        /// Calls SetBlock with 0.5 over time and tweens each AddObjToTop item with a BackOut ease.
        /// With the default index, the first three land at z -16, -17 and -18, keeping x and y. The
        /// callback runs as soon as the tweens start, not when they end.
        /// </summary>
        public void Show(float time = 0.3f, Action onShowCompleteAction = null)
        {
            _blockScreen.SetBlock(0.5f, time);
            for (var i = 0; i < _topContent.Count; i++)
            {
                Go.to(_topContent[i], time,
                    new GoTweenConfig().position(
                        new Vector3(_topContent[i].position.x, _topContent[i].position.y, BackContentIndex - (i)))
                            .setEaseType(GoEaseType.BackOut));
            }

            foreach (var topItem in _topContentWB)
            {
                // WB items share a single depth, -18 by default, whatever their order.
                Go.to(topItem, time,
                    new GoTweenConfig().position(
                        new Vector3(topItem.position.x, topItem.position.y, BackContentIndex - 2))
                        .setEaseType(GoEaseType.BackOut));
            }

            AiFinger.Show();

            if (onShowCompleteAction != null)
            {
                onShowCompleteAction.Invoke();
            }
        }

        /// <summary>
        /// With withBack false the block is left as it is; only the finger is hidden and the lifted
        /// objects reset. The callback runs immediately.
        /// </summary>
        public void Hide(float time = 0.2f, bool withBack = true, Action onHideCompleteAction = null)
        {
            if (withBack)
            {
                _blockScreen.SetBlock(0f, time);
            }

            AiFinger.Hide();
            // Clears both top lists, so objects have to be registered again before the next Show.
            ResetTopObj(time);

            if (onHideCompleteAction != null)
            {
                onHideCompleteAction.Invoke();
            }
        }

        /// <summary>
        /// Kills any tweens on obj, then adds a 0.9 s ping-pong scale tween with endless
        /// iterations. For example, a scale of (1, 1, 1) swings to (1.05, 1.05, 1.05) and back.
        /// </summary>
        private void AddPulseAnimation(Transform obj)
        {
            Go.killAllTweensWithTarget(obj);
            var config = new GoTweenConfig();
            var scaleProperty = new ScaleTweenProperty(obj.localScale * 1.05f);
            config.easeType = GoEaseType.SineInOut;
            config.addTweenProperty(scaleProperty);
            config.loopType = GoLoopType.PingPong;
            config.setIterations(-1);
            Go.addTween(new GoTween(obj, 0.9f, config, null));
        }
    }
}
