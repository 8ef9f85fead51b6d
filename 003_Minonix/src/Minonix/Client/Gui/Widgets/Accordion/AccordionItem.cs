/*
 * One entry of an accordion: it pairs a header with a panel, tracks whether it is expanded or
 * collapsed, and knows its index in the owning AccordionWidget. When the header fires
 * StateChangingInitiated on a collapsed item, the item marks itself expanded and asks the widget
 * to expand it, which collapses the previously open item. Init sets the state before initializing
 * the panel, because the panel collapses itself on init when that state is collapsed.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Accordion
{
    public class AccordionItem : MonoBehaviour
    {
        #region Fields

        [SerializeField] 
        protected AccordionItemHeaderBase _header;
        
        [SerializeField] 
        protected AccordionItemPanelBase _panel;
        
        [SerializeField] 
        private AccordionItemState _state = AccordionItemState.Expanded;

        #endregion

        #region Properties

        /// <summary>
        /// Get a reference of Accordion Widget.
        /// </summary>
        public AccordionWidget Widget { get; private set; }

        /// <summary>
        /// Get a state whether this AccordionItem is collapsed or expanded.
        /// </summary>
        public AccordionItemState State 
        {
            get { return _state; }
        }

        /// <summary>
        /// Get a reference of header component.
        /// </summary>
        public AccordionItemHeaderBase Header 
        {
            get { return _header; }
        }

        /// <summary>
        /// Get a reference of panel component.
        /// </summary>
        public AccordionItemPanelBase Panel 
        {
            get { return _panel; }
        }

        public int Index { get; private set; }

        #endregion

        #region MonoBehaviour API

        protected virtual void Awake()
        {
            _header.StateChangingInitiated += StateChangingInitiatedHandler;
        }

        protected virtual void OnDestroy()
        {
            _header.StateChangingInitiated -= StateChangingInitiatedHandler;
        }

        #endregion

        #region Public API

        public virtual void Init(AccordionWidget widget, AccordionItemState state, int index)
        {
            Widget = widget;
            _state = state;
            Header.Init(this);
            Panel.Init(this);
            // Index must match the item's position in the widget's array, since
            // AccordionWidget.Expand indexes its items by it.
            Index = index;
        }

        public virtual void Expand()
        {
            Panel.Expand(true);
            _state = AccordionItemState.Expanded;
        }

        public virtual void Collapse()
        {
            Panel.Collapse(true);
            _state = AccordionItemState.Collapsed;
        }

        public virtual void Move(Vector3 shift)
        {
            // The tween is relative: localPosition with true moves the item by shift from where it
            // is, over 0.5 seconds with an ExpoOut ease.
            Go.to(gameObject.transform, 0.5f, new GoTweenConfig()
                .localPosition(shift, true)
                .setEaseType(GoEaseType.ExpoOut));
        }

        #endregion

        #region Implementation

        protected virtual void StateChangingInitiatedHandler(AccordionItemHeaderBase accordionItemHeader)
        {
            // Only a collapsed item asks the widget to expand it; an expanded one just records the
            // collapsed state.
            if(_state == AccordionItemState.Collapsed)
            {
                _state = AccordionItemState.Expanded;
                Widget.Expand(this);
            }
            else
            {
                _state = AccordionItemState.Collapsed;
            }
        }

        #endregion
    }
}
