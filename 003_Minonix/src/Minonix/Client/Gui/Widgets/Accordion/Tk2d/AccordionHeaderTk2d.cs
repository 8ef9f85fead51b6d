/*
 * Tk2d accordion header that raises StateChangingInitiated when its tk2dUIItem is clicked, but
 * only while the owning item is collapsed, so clicking an open header does nothing.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Accordion.Tk2d
{
    public class AccordionHeaderTk2d : AccordionItemHeaderBase
    {
        [SerializeField] 
        protected tk2dUIItem _uiItem;

        protected void Awake()
        {
            _uiItem.OnClick += UiItemOnOnClick;
        }

        private void OnDestroy()
        {
            _uiItem.OnClick -= UiItemOnOnClick;
        }

        private void UiItemOnOnClick()
        {
            Debug.Log("AccordionItemHeader | ExpansionInitiated event");
            if(AccordionItem.State == AccordionItemState.Collapsed)
            InvokeStateChangingInitiated(this);
        }
    }
}
