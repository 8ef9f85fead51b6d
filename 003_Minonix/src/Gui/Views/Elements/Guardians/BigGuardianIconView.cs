/*
 * Fills a large guardian card from a GuardianData model. The base class applies the shared element
 * data first. Then the unit icon is requested from a UnitFactory, the ornament and card sprites
 * are set, and the level, attack and health texts are written. The factory is created in OnAwake
 * and disposed in OnReleaseResources, so OnApplyData depends on OnAwake having already run on the
 * instance.
 */
using Gui.Views.Elements.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Views.Elements.Guardians
{
    public sealed class BigGuardianIconView : BigElementIconView<BigGuardianIconView, GuardianData>
    {
        #region Fields

        /// <summary>
        /// Not readonly and not created in a constructor: it exists only between OnAwake and
        /// OnReleaseResources.
        /// </summary>
        private UnitFactory _unitFactory;

        [SerializeField]
        [UsedImplicitly]
        private Text _attackText;

        [SerializeField]
        [UsedImplicitly]
        private Text _healthText;

        [SerializeField]
        [UsedImplicitly]
        private Text _levelText;

        #endregion

        #region Properties

        protected override BigGuardianIconView View
        {
            get { return this; }
        }

        #endregion

        #region Overrides

        protected override void OnApplyData(GuardianData model)
        {
            base.OnApplyData(model);
            // The texture is not returned here. It is handed to ApplyImage through the callback,
            // looked up by unit id, evolve id and evolve identifier, so the texts below may be set
            // before the image is shown.
            _unitFactory.GetUnitIconAsynk(model.Id.ToString(), model.EvolveId.ToString(), model.EvolveIdentifier, ApplyImage);
            ApplyOrnament(model.GetOrnamentSpriteName(), model.GetManaSpriteName());
            ApplyCard(model.GetCardSpriteName(), model.GetLevelSpriteName());

            // The three stats are written as plain integer strings, with no formatting; a level of
            // 7 shows as "7".
            _levelText.text = model.Level.ToString();
            _attackText.text = model.Attack.ToString();
            _healthText.text = model.Health.ToString();
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            _unitFactory = new UnitFactory();
        }

        protected override void OnReleaseResources()
        {
            // The factory is disposed before the base cleanup runs. It was created in OnAwake, so
            // a missing OnAwake would leave it null here.
            _unitFactory.Dispose();
            base.OnReleaseResources();
        }

        #endregion
    }
}
