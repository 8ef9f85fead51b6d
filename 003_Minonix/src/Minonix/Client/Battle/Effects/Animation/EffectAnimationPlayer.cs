/*
 * Positions and drives the list of elements that make up one effect animation. Init takes the
 * target unit and returns the local offset at which the owning effect is placed. It also moves
 * each special-position transform to a height on the unit. Play starts every element. Stop gives
 * the completion callback only to the first element, so that element decides when the effect
 * counts as finished.
 */
using System;
using Minonix.Client.Battle.Unit;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Battle.Effects.Animation
{
    public class EffectAnimationPlayer : MonoBehaviour
    {
        [Serializable]
        private class SpecialPositionsEntry
        {
            public Transform Transform;

            public SpellAnimationHeight Position;
        }

        [SerializeField]
        private EffectAnimationElement[] _animationElements;

        /// <summary>
        /// Height on the unit used for the returned offset; Middle when not set in the inspector.
        /// </summary>
        [SerializeField]
        private SpellAnimationHeight _height = SpellAnimationHeight.Middle;

        /// <summary>
        /// Each entry is placed relative to its parent's current transform, so entries are listed
        /// from outer to inner nesting.
        /// </summary>
        [SerializeField]
        [Tooltip("Order by nesting level")]
        private SpecialPositionsEntry[] _specialPositions;

        private EffectAnimationElement _mainAnimationElement;

        /// <summary>
        /// The offset is built from the unit's view height at z -3. For example, Height 2 with
        /// Middle gives (0, 1, -3), Top gives (0, 2, -3) and Bottom gives (0, 0, -3). A height
        /// value outside these cases leaves Vector3.zero.
        /// </summary>
        public Vector3 Init(IUnitController unit)
        {
            var animationPosition = Vector3.zero;
            switch (_height)
            {
                case SpellAnimationHeight.Top:
                    animationPosition = new Vector3(0, unit.View.Height, -3);
                    break;
                case SpellAnimationHeight.Middle:
                    animationPosition = new Vector3(0, unit.View.Height * 0.5f, -3);
                    break;
                case SpellAnimationHeight.Bottom:
                    animationPosition = new Vector3(0, 0, -3);
                    break;
            }

            // Entries with a null Transform are skipped. An unknown height value throws
            // ArgumentOutOfRangeException.
            if (_specialPositions.Length > 0)
            {
                foreach (var specialPosition in _specialPositions)
                {
                    if (specialPosition.Transform == null)
                    {
                        continue;
                    }

                    Vector3 offset;
                    switch (specialPosition.Position)
                    {
                        case SpellAnimationHeight.Top:
                            offset = new Vector3(0, unit.View.Height, 0);
                            break;
                        case SpellAnimationHeight.Middle:
                            offset = new Vector3(0, unit.View.Height * 0.5f, 0);
                            break;
                        case SpellAnimationHeight.Bottom:
                            offset = new Vector3(0, 0, 0);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // The world point is this player's position plus the height offset, converted
                    // into the entry's parent space so it can be assigned as localPosition.
                    var position = transform.position + offset;
                    var localPosition = specialPosition.Transform.parent.InverseTransformPoint(position);
                    specialPosition.Transform.localPosition = localPosition;
                }
            }

            return animationPosition;
        }

        public void Play()
        {
            if (this._animationElements.Length > 0)
            {
                for (int i = 0; i < this._animationElements.Length; i++)
                {
                    this._animationElements[i].Play();
                }
                _mainAnimationElement = _animationElements[0];
            }
        }

        /// <summary>
        /// Only element 0 gets onComplete; the others are stopped with null. With an empty array,
        /// onComplete is not invoked.
        /// </summary>
        public void Stop(Action onComplete)
        {
            if (this._animationElements.Length > 0)
            {
                this._animationElements[0].Stop(onComplete);
                for (int i = 1; i < this._animationElements.Length; i++)
                {
                    this._animationElements[i].Stop(null);
                }
            }
        }
    }
}
