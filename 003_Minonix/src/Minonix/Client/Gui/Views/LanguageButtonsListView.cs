/*
 * Scroll list of language buttons bound to a toggle group. Init stores the ids and the selected
 * index, loads the item prefab, and fills the list at once only if the object is active. Otherwise
 * OnEnable fills it later; the inited and filled flags make this happen once per Init. Fill clears
 * the old items, creates one item per id in order, hands their buttons to the toggle group and
 * selects the stored index.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;

namespace Minonix.Client.Gui.Views
{
    internal class LanguageButtonsListView: BaseScrollView<LanguageButtonItem>
    {
        [SerializeField]
        private tk2dUIToggleButtonGroup _toggleBtnGrp;

        public tk2dUIToggleButtonGroup ToggleButtonGroup
        {
            get { return _toggleBtnGrp; }
            set { _toggleBtnGrp = value; }
        }

        /// <summary>
        /// Enumerated again each time Fill runs.
        /// </summary>
        private IEnumerable<string> _languageIds;

        private int _currentLanguageIndex;

        private bool _inited;

        private bool _filled;

        public void Init(IEnumerable<string> languageIds, int currentLanguageIndex)
        {
            _languageIds = languageIds;
            _currentLanguageIndex = currentLanguageIndex;

            ItemPrefab =
                HeroesAssetManager.Instance.GetAsset<LanguageButtonItem>("DefaultResources/Prefabs/UI/LanguageButton.prefab");

            _inited = true;
            // Reset so that a new Init refills even if an earlier list was already shown.
            _filled = false;

            // When inactive, filling waits for OnEnable.
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            if (_inited && !_filled)
            {
                Fill();
            }
        }

        public override void Clear(bool destroy = false)
        {
            // Empties the group before base.Clear so the group holds no buttons that are about to
            // be removed.
            _toggleBtnGrp.AddNewToggleButtons(new tk2dUIToggleButton[0]);

            base.Clear(destroy);
        }

        private void Fill()
        {
            Clear(true);

            foreach(var languageId in _languageIds)
            {
                LanguageButtonItem langBtn = CreateItemInstance();
                langBtn.Init(languageId);
                AddItem(langBtn);
            }
            
            var toggleBtns = Items.Select(item => item.LanguageButton).ToArray();

            _toggleBtnGrp.AddNewToggleButtons(toggleBtns);
            // The index is positional in the order of languageIds, so index 2 selects the third
            // language.
            _toggleBtnGrp.SelectedIndex = _currentLanguageIndex;

            _filled = true;
        }
    }
}
