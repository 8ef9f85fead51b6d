/*
 * Coordinates a fixed set of accordion items so that one is expanded at a time. Awake initializes
 * the items with the first one expanded and the rest collapsed, each told its array index. Expand
 * collapses the open item, tweens the items between the two positions to make room, swaps the two
 * panels' z positions, then expands the requested item and records it.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Accordion
{
    public class AccordionWidget : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private AccordionItem[] _items;
        #endregion

        public AccordionItem ExpandedItem { get; private set; }

        #region MonoBehaviour API

        protected virtual void Awake()
        {
            Debug.Log("AccordionWidget | Awake()");
            Init();
        }

        #endregion

        #region Implementation

        protected virtual void Init()
        {
            for (var i = 0; i < _items.Length; i++)
            {
                var item = _items[i];
                if (i == 0)
                {
                    item.Init(this, AccordionItemState.Expanded, i);
                    ExpandedItem = item;
                }
                else
                    item.Init(this, AccordionItemState.Collapsed, i);
            }
        }

        public virtual void Expand(AccordionItem item)
        {
            if (item == null)
            {
                UnityEngine.Debug.LogError("AccordionItem can't be null.");
                return;
            }

            // Membership is checked by reference, so an item belonging to another accordion is
            // rejected with an error.
            if (Array.Find(_items, e => e == item) == null)
            {
                UnityEngine.Debug.LogError("AccordionWidget doesn't contain this AccordionItem.");
                return;
            }

            if (ExpandedItem != null)
            {
                ExpandedItem.Collapse();
                // Items from just after the lower index through the higher one move up by the
                // collapsing item's panel height, or down by the new item's panel height.
                if (ExpandedItem.Index < item.Index)
                {
                    Debug.Log("ExpandedItem.Index < item.Index");
                    // Example: with item 1 open and item 3 requested, items 2 and 3 move up by
                    // item 1's panel height; with item 3 open and item 1 requested, items 2 and 3
                    // move down by item 1's panel height.
                    for (var i = ExpandedItem.Index + 1; i <= item.Index; ++i)
                    {
                        _items[i].Move(Vector3.up * ExpandedItem.Panel.Height);
                    }
                }
                else
                {
                    Debug.Log("!!!!!!!!!");
                    for (var i = item.Index + 1; i <= ExpandedItem.Index; ++i)
                    {
                        _items[i].Move(Vector3.down * item.Panel.Height);
                    }
                }
            }

            // The requested panel takes the z the open panel had and the open panel takes the
            // requested one's, so the two swap depth.
            var z = ExpandedItem.Panel.transform.position.z;
            ExpandedItem.Panel.transform.position = new Vector3(ExpandedItem.Panel.transform.position.x,
                ExpandedItem.Panel.transform.position.y, item.Panel.transform.position.z);
            item.Panel.transform.position = new Vector3(item.Panel.transform.position.x,
                item.Panel.transform.position.y, z);


            item.Expand();
            ExpandedItem = item;
        }

        #endregion
    }
}
