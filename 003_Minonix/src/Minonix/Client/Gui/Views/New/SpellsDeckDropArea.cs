/*
 * Drop area for the spell deck. It accepts every item and has empty enter, exit and drop
 * callbacks. It recalculates its bounds each time the linked accordion finishes expanding, so its
 * hit area follows the accordion's changed layout.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Gui.Widgets.tk2d;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class SpellsDeckDropArea : DropArea
    {
        [SerializeField]
        private tk2dUIAccordion accordion;

        protected override void Start()
        {
            base.Start();
            // Subscribed in Start and removed in OnDestroy, so the accordion field must be
            // assigned in the inspector before Start runs.
            accordion.ExpandCompleted += AccordionOnExpandCompleted;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            accordion.ExpandCompleted -= AccordionOnExpandCompleted;
        }

        /// <summary>
        /// The accordion and item arguments are ignored, so any completed expansion triggers a
        /// recalculation.
        /// </summary>
        private void AccordionOnExpandCompleted(tk2dUIAccordion accordion, tk2dUIAccordionItem item)
        {
            RecalculateBounds();
        }

        /// <summary>
        /// Plain settable flag with no backing logic in this class.
        /// </summary>
        public bool DropEnabled { get; set; }

        public override void ItemEnterCallback()
        {
        }

        public override void ItemExitCallback()
        {
        }

        public override void ItemDropCallback()
        {
        }

        public override bool IsDropAccepted(Object item)
        {
            return true;
        }
    }
}
