/*
 * Base for an accordion header: it keeps a back-reference to its item and exposes an event that
 * subclasses raise to request a state change.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Accordion
{
    public abstract class AccordionItemHeaderBase : MonoBehaviour
    {
        #region Events

        public event Action<AccordionItemHeaderBase> StateChangingInitiated;

        #endregion

        #region Properties

        public AccordionItem AccordionItem { get; private set; }

        #endregion

        #region Public API

        public virtual void Init(AccordionItem accordionItem)
        {
            AccordionItem = accordionItem;
        }

        #endregion

        #region Implementation

        protected virtual void InvokeStateChangingInitiated(AccordionItemHeaderBase header)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call can't cause a null invocation.
            var handler = StateChangingInitiated;
            if (handler != null) handler(header);
        }

        #endregion
    }
}
