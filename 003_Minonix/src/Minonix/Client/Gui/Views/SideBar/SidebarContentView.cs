/*
 * Base for sidebar screens: a header, an optional description line used as an empty-list label,
 * and signals for reward collection and content refresh.
 */
using System;
using Minonix.Client.Gui.Services;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.SideBar
{
    public class SidebarContentView : ScreenBase
    {
        public LocalizedText HeaderText;

        public LocalizedText DescriptionText;

        internal Signal<string, int> CollectRewardSignal = new Signal<string, int>();

        internal Signal UpdateContentSignal = new Signal();

        public virtual void UpdateContent()
        {
        }

        /// <summary>
        /// Showing a title hides the description; SetEmptyLabel shows it again.
        /// </summary>
        protected void SetTitle(string key)
        {
            this.DescriptionText.gameObject.SetActive(false);
            this.HeaderText.UpdateValue(key);
        }

        protected void SetEmptyLabel(string key)
        {
            this.DescriptionText.gameObject.SetActive(true);
            this.DescriptionText.UpdateValue(key);
        }

        #region lifecycle

        public override String GetTitle()
        {
            return "SidebarContentView";
        }

        /// <summary>
        /// Overrides without calling base, so ScreenBase's OnEnable does not run for sidebar views
        /// that chain to this one.
        /// </summary>
        protected override void OnEnable()
        {
        }


        #endregion
    }
}
