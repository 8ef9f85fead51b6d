/*
 * Hosts one selectable army slot: given a guardian or spell model, it takes a matching view from
 * the factory, parents it under itself, shows a lock icon for unavailable items and toggles
 * selection on click. Initialize must supply the factory before ApplyModel, and each new model
 * first releases the previously hosted view through RemoveObject.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
    public class SelectItemContainer : BaseBehaviour
    {
        #region Fields

        [SerializeField] [UsedImplicitly] private tk2dUIItem _uiItem;
        [SerializeField] [UsedImplicitly] private GameObject _lockedIcon;

        private ISelectArmyFactory _selectArmyFactory;

        private SelectGuardianView _guardianView;
        private SelectSpellView _spellView;

        private SelectArmyItemData _model;

        #endregion

        public void Initialize(ISelectArmyFactory factory)
        {
            _selectArmyFactory = factory;
        }

        public void ApplyModel(SelectArmyItemData model)
        {
            // The same model reference is ignored, so the current view isn't torn down and
            // rebuilt.
            if (_model == model)
                return;

            RemoveObject();

            var itemTransform = default(Transform);

            if (model is SelectGuardianData)
            {
                _guardianView = _selectArmyFactory.GetGuardianView();
                _guardianView.ApplyModel(model);
                itemTransform = _guardianView.transform;
            }

            if (model is SelectSpellData)
            {
                _spellView = _selectArmyFactory.GetSpellView();
                _spellView.ApplyModel(model);
                itemTransform = _spellView.transform;
            }

            if (itemTransform != null)
            {
                // Setting Transform.parent keeps the world pose, so local position and rotation
                // are reset afterwards to put the item at the container's origin.
                itemTransform.parent = transform;
                itemTransform.localPosition = Vector3.zero;
                itemTransform.localEulerAngles = Vector3.zero;
            }

            // A null model still releases the old view but leaves the lock icon as it was.
            if(model != null)
            _lockedIcon.SetActive(!model.Available);
            _model = model;
        }

        #region Unity

        [UsedImplicitly]
        private void OnEnable()
        {
            _uiItem.OnClick += OnItemSelected;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _uiItem.OnClick -= OnItemSelected;
        }

        #endregion

        private void OnItemSelected()
        {
            // Unavailable items ignore clicks; available ones flip Selected and reapply the same
            // model so the hosted view redraws its selection state.
            if (!_model.Available)
                return;

            _model.Selected = !_model.Selected;

            if (_model is SelectGuardianData)
                _guardianView.ApplyModel(_model);

            if (_model is SelectSpellData)
                _spellView.ApplyModel(_model);
        }

        public void RemoveObject()
        {
            if (_guardianView != null)
            {
                _guardianView.RemoveObject();
                _guardianView = null;
            }

            if (_spellView != null)
            {
                _spellView.RemoveObject();
                _spellView = null;
            }
        }
    }
}
