/*
 * Places one animation element on a unit: at the unit's full view height, at half of it, or at its
 * base, always shifted by -1 on z. It turns the element 180 degrees about Y when the unit is not
 * on the left side. Example: a unit at (2, 0, 5) with height 3 and Middle gives (2, 1.5, 4).
 * IsInited tells SpellAnimation whether this element has already been used.
 */
using Minonix.Client.Battle.Unit;
using UnityEngine;

namespace Minonix.Client.Battle
{
    [AddComponentMenu("Minonix/Battle/Spell Animation Element")]
    public class SpellAnimationElement : MonoBehaviour
    {
        [SerializeField]
        private SpellAnimationHeight _height = SpellAnimationHeight.Middle;

        public void Init(IUnitController unit)
        {
            IsInited = true;
            switch (_height)
            {
                case SpellAnimationHeight.Top:
                    transform.position = unit.Transform.position + new Vector3(0, unit.View.Height, -1f);
                    break;
                case SpellAnimationHeight.Middle:
                    transform.position = unit.Transform.position + new Vector3(0, unit.View.Height * 0.5f, -1f);
                    break;
                case SpellAnimationHeight.Bottom:
                    transform.position = unit.Transform.position + new Vector3(0, 0, -1f);
                    break;
            }

            if (unit.Player.BattleFieldSide != Type.BattleFieldSide.Left)
            {
                transform.Rotate(0, 180, 0, Space.Self);
            }
        }

        public bool IsInited { get; private set; }
    }
}
