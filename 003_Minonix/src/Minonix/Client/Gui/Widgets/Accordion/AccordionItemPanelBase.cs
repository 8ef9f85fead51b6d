using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Accordion
{
    /// <summary>
    /// Base for accordion panels; Height is the expanded size the widget uses to shift neighbouring
    /// items.
    /// </summary>
    public abstract class AccordionItemPanelBase : MonoBehaviour
    {
        #region Properties

        public AccordionItem AccordionItem { get; protected set; }
        public abstract float Height { get; }

        #endregion

        #region Public API

        /// <summary>
        /// Assign a reference to parent item.
        /// </summary>
        /// <param name="accordionItem"> Parent item. </param>
        public virtual void Init(AccordionItem accordionItem)
        {
            AccordionItem = accordionItem;
            // Items that start collapsed are collapsed on init; expanded items keep their laid-out
            // size.
            if(accordionItem.State == AccordionItemState.Collapsed)
            {
                Collapse(true);
            }
        }

        /// <summary>
        /// Expand all panel.
        /// </summary>
        /// <param name="animated"> Use animation. </param>
        public abstract void Expand(bool animated);

        /// <summary>
        /// Collapse all panel.
        /// </summary>
        /// <param name="animated"> Use animation. </param>
        public abstract void Collapse(bool animated);

        #endregion
    }
}
