/*
 * Renders one guardian in the world boss army list: it picks a UV window on the icon mesh by unit
 * id, requests the unit icon asynchronously, and writes the unit level. It plugs into
 * SelectArmyItemView through OnApplyData, calling the base first, and owns a UnitFactory that it
 * disposes when the object is destroyed.
 */
using System.Linq;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
    public sealed class SelectGuardianView : SelectArmyItemView<SelectGuardianView, SelectGuardianData>
    {
        #region Fields

        private readonly UnitFactory _unitFactory = new UnitFactory();

        /// <summary>
        /// Incremented per icon request; only the latest request may set the texture.
        /// </summary>
        private int _iconRequest;

        /// <summary>
        /// Each UV set keeps the same horizontal span, 0.15625 to 0.84375, and differs only in its
        /// vertical window; the default one covers 0.52 to 0.82.
        /// </summary>
        private readonly Vector2[] _defaultUvs =
        {
            new Vector2(0.156250f, 0.52000f),
            new Vector2(0.843750f, 0.82000f),
            new Vector2(0.843750f, 0.52000f),
            new Vector2(0.156250f, 0.82000f)
        };

        private readonly Vector2[] _firstUvs =
        {
            new Vector2(0.156250f, 0.26000f),
            new Vector2(0.843750f, 0.55000f),
            new Vector2(0.843750f, 0.26000f),
            new Vector2(0.156250f, 0.55000f)
        };

        private readonly Vector2[] _secondUvs =
        {
            new Vector2(0.156250f, 0.40000f),
            new Vector2(0.843750f, 0.65000f),
            new Vector2(0.843750f, 0.40000f),
            new Vector2(0.156250f, 0.65000f)
        };

        /// <summary>
        /// Ids in these lists select _firstUvs or _secondUvs; any other id falls back to
        /// _defaultUvs.
        /// </summary>
        private readonly int[] _firstUnitIds = {1, 48, 127, 132};
        private readonly int[] _secondUnitIds = {14, 88};

        #endregion

        [SerializeField] [UsedImplicitly] private UVEditor _imageUvEditor;
        [SerializeField] [UsedImplicitly] private Text _levelText;

        protected override SelectGuardianView View { get { return this; } }

        protected override void OnApplyData(SelectGuardianData model)
        {
            base.OnApplyData(model);

            if (Image != null)
            {
                // Assigning Mesh.uv replaces the whole UV array, so each set must have one entry
                // per mesh vertex; a first-list id such as 48 gets the 0.26 to 0.55 window.
                if (_firstUnitIds.Contains(model.Id))
                    _imageUvEditor.Mesh.uv = _firstUvs;

                else if (_secondUnitIds.Contains(model.Id))
                    _imageUvEditor.Mesh.uv = _secondUvs;

                else
                    _imageUvEditor.Mesh.uv = _defaultUvs;

                // The callback can arrive after another model is applied, so only the latest
                // request sets the texture.
                var request = ++_iconRequest;
                _unitFactory.GetUnitIconAsynk(
                    model.Id.ToString(),
                    model.EvolveId.ToString(),
                    model.EvolveIdentifier,
                    (texture) =>
                    {
                        if (request != _iconRequest)
                            return;
                        Image.material.mainTexture = texture;
                    });
            }

            // The level is written even when there is no Image to draw the icon on.
            _levelText.text = model.Level.ToString();
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _unitFactory.Dispose();
        }
    }
}
