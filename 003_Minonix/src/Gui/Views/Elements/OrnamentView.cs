/*
 * Sets the decoration sprites of a card: one ornament sprite name is shared by the left and right
 * sprites, and the faction sprite is set separately.
 */
using JetBrains.Annotations;
using Scripts.Common;
using UnityEngine;

namespace Gui.Views.Elements
{
    public sealed class OrnamentView : View
    {
        #region Fields

        [SerializeField]
        [UsedImplicitlyAttribute]
        private tk2dBaseSprite _leftSprite;

        [SerializeField]
        [UsedImplicitlyAttribute]
        private tk2dBaseSprite _rightSprite;

        [SerializeField]
        [UsedImplicitlyAttribute]
        private tk2dBaseSprite _factionSprite;

        #endregion

        #region Public

        /// <summary>
        /// The same ornament name goes to both side sprites, so the two always match. Each argument
        /// must name a sprite known to its tk2d sprite's collection.
        /// </summary>
        public void ApplyOrnament(string ornament, string faction)
        {
            _leftSprite.SetSprite(ornament);
            _rightSprite.SetSprite(ornament);
            _factionSprite.SetSprite(faction);
        }

        #endregion
    }
}
