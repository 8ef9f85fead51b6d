/*
 * Displays one stone by picking a sprite whose name encodes its color and type, and can show
 * optional debug text.
 */
using Minonix.Client.Common;
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard
{
    public class StoneView : MonoBehaviour, IStoneView, IView
    {
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private tk2dTextMesh _debugText;

        public StoneColor Color { get; private set; }

        #region Public implementation

        public void Init(StoneColor color, StoneType type)
        {
            // The sprite name is built as gem + color suffix + type suffix. Red VerticalBomb gives
            // gem_r_v and Blue Bomb gives gem_b_b. A Simple stone adds nothing, so a green one
            // gives gem_g.
            var spriteName = "gem";

            Color = color;

            switch (color)
            {
                case StoneColor.Heal:
                    spriteName += "_health";
                    break;
                case StoneColor.Yellow:
                    spriteName += "_y";
                    break;
                case StoneColor.Red:
                    spriteName += "_r";
                    break;
                case StoneColor.Green:
                    spriteName += "_g";
                    break;
                case StoneColor.Blue:
                    spriteName += "_b";
                    break;
                default:
                    // An unknown color throws after Color has already been updated; an unknown
                    // type throws before the sprite changes.
                    throw new System.ArgumentOutOfRangeException("color", color, null);
            }

            switch (type)
            {
                case StoneType.Simple:
                    break;

                case StoneType.Bomb:
                    spriteName += "_b";
                    break;

                case StoneType.VerticalBomb:
                    spriteName += "_v";
                    break;

                case StoneType.HorizontalBomb:
                    spriteName += "_h";
                    break;

                case StoneType.LightningBomb:
                    spriteName += "_l";
                    break;

                default:
                    throw new System.ArgumentOutOfRangeException("type", type, null);
            }

            _sprite.SetSprite(spriteName);
        }

        public void SetDebugText(string text)
        {
            // The debug label is optional; without one, the call does nothing.
            if (_debugText == null)
                return;

            _debugText.text = text;
            // Commit applies the changed text to the tk2d mesh.
            _debugText.Commit();
        }

        #endregion
    }
}
