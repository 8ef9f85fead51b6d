/*
 * Draws a small pooled guardian icon. It picks one of three UV rectangles for the icon mesh by
 * unit id, then loads the unit texture into the renderer's material through a UnitFactory
 * callback, and writes the level text. Each call to OnApplyData bumps a version counter, so that
 * when the pooled item is reused quickly only the texture for the newest model is applied. The
 * factory lives for the whole component: it is created in the constructor and disposed in
 * OnDestroy.
 */
using System.Linq;
using Gui.Views.Elements.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Views.Elements.Guardians
{
    public sealed class SmallGuardianIconView : SmallElementIconView<SmallGuardianIconView, GuardianData>
    {
        #region Fields

        private readonly UnitFactory _unitFactory;

        /// <summary>
        /// Each set holds four UV corners with the same horizontal span, 0.15625 to 0.84375, and a
        /// different vertical band of the texture: 0.52–0.82 by default, 0.26–0.55 for the first
        /// set and 0.4–0.65 for the second.
        /// </summary>
        private readonly Vector2[] _defaultUvs;
        private readonly Vector2[] _firstUvs;
        private readonly Vector2[] _secondUvs;
        /// <summary>
        /// Unit ids that select _firstUvs or _secondUvs in OnApplyData. Any other id falls back to
        /// _defaultUvs.
        /// </summary>
        private readonly int[] _firstUnitIds;
        private readonly int[] _secondUnitIds;
        /// <summary>
        /// Counts icon requests made by this instance. A callback compares the value it captured
        /// with the current value to decide whether its texture is still wanted.
        /// </summary>
        private int _iconRequestVersion;

        [SerializeField]
        [UsedImplicitlyAttribute]
        private UVEditor _imageUvEditor;

        [SerializeField]
        [UsedImplicitlyAttribute]
        private Text _levelText;

        #endregion

        #region Ctor

        public SmallGuardianIconView()
        {
            _unitFactory = new UnitFactory();

            _defaultUvs = new[] { new Vector2(0.15625f, 0.52f), new Vector2(0.84375f, 0.82f), new Vector2(0.84375f, 0.52f), new Vector2(0.15625f, 0.82f) };
            _firstUvs = new[] { new Vector2(0.15625f, 0.26f), new Vector2(0.84375f, 0.55f), new Vector2(0.84375f, 0.26f), new Vector2(0.15625f, 0.55f) };
            _secondUvs = new[] { new Vector2(0.15625f, 0.4f), new Vector2(0.84375f, 0.65f), new Vector2(0.84375f, 0.4f), new Vector2(0.15625f, 0.65f) };
            _firstUnitIds = new[] { 1, 48, 127, 132 };
            _secondUnitIds = new[] { 14, 88 };
        }

        #endregion

        #region Properties

        protected override SmallGuardianIconView View
        {
            get { return this; }
        }

        #endregion

        #region Overrides

        protected override void OnApplyData(GuardianData model)
        {
            base.OnApplyData(model);

            // When no renderer is assigned, the UV change and the icon request are both skipped,
            // but the level text is still set.
            if (Image != null)
            {
                // The first list is checked before the second. An id that appeared in both lists
                // would therefore get _firstUvs.
                if (_firstUnitIds.Contains(model.Id))
                {
                    _imageUvEditor.Mesh.uv = _firstUvs;
                }
                else if (_secondUnitIds.Contains(model.Id))
                {
                    _imageUvEditor.Mesh.uv = _secondUvs;
                }
                else
                {
                    _imageUvEditor.Mesh.uv = _defaultUvs;
                }

                // Worked example: model A takes version 1, then the item is reused for model B,
                // which takes version 2 before A's texture arrives. A's callback then sees 1 != 2
                // and drops the texture, so B's icon cannot be overwritten by A's.
                var requestVersion = ++_iconRequestVersion;
                _unitFactory.GetUnitIconAsynk(model.Id.ToString(), model.EvolveId.ToString(), model.EvolveIdentifier,
                    texture =>
                    {
                        // The callback may arrive after the item has been reused for another
                        // model. Only the texture for the latest model is shown.
                        if (requestVersion != _iconRequestVersion)
                        {
                            return;
                        }
                        Image.material.mainTexture = texture;
                    });
            }
            _levelText.text = model.Level.ToString();
        }

        #endregion

        #region Unity

        [UsedImplicitlyAttribute]
        private void OnDestroy()
        {
            // Disposes the factory that the constructor created, when Unity destroys the
            // component.
            _unitFactory.Dispose();
        }

        #endregion
    }
}
