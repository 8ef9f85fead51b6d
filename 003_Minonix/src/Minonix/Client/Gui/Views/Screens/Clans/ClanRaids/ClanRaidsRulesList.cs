/*
 * Hosts the clan-raid rules item inside a scroll view. Each enable relays out the item for the
 * current language, and the item is added to the scroll view once. The size the item reports
 * becomes the scrollable content length.
 */
#region using

using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;

#endregion

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanRaids
{
    public class ClanRaidsRulesList : BaseScrollView<ClanRaidsRulesItem>
    {
        [Inject]
        public IApp App { get; set; }

        [SerializeField] 
        private ClanRaidsRulesItem _clanRaidsRulesItem;

        private bool _isInited;

        protected override void OnEnable()
        {
            base.OnEnable();

            // This runs on every enable. The item itself skips the relayout when the language
            // hasn't changed.
            _clanRaidsRulesItem.Init(App.Settings.CurrentLanguage, OnInitSize);
            
            // The guard stops the same item from being added to the scroll view twice across
            // enable cycles.
            if (!_isInited)
            {
                _isInited = true;
                
                AddItem(_clanRaidsRulesItem);
            }
        }

        /// <summary>
        /// The length arrives from the item after its layout coroutine finishes, not at the time of
        /// the Init call.
        /// </summary>
        private void OnInitSize(float length)
        {
            ScrollableArea.ContentLength = length;
        }
    }
}
