/*
 * Tk2d accordion panel that expands and collapses by reshaping the tk2dUILayout on its scrollable
 * area. Init caches the layout and its full height before the base Init, which may collapse the
 * panel right away, so both must be set first. Height reports that cached full height, which the
 * widget uses to shift neighbouring items.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Accordion.Tk2d
{
    public class AccordionPanelTk2d : AccordionItemPanelBase
    {
        #region Fields

        [SerializeField] 
        private tk2dUIScrollableArea _scrollableArea;
        
        private tk2dUILayout _uiLayout;
        
        private float _height;

        #endregion
        
        public override float Height
        {
            get { return _height; }
        }

        public override void Expand(bool animated)
        {
            var min = _uiLayout.GetMinBounds();
            var max = _uiLayout.GetMaxBounds();

            if (animated)
            {
                var height = Mathf.Abs(min.y - max.y);
                // Expand tweens Value from 0 up to the cached full height, so the panel grows back
                // to its initial size.
                var item = new TweenedHeight { Value = 0 };
                Go.to(item, 0.5f, new GoTweenConfig()
                    .floatProp("Value", _height)
                    .setEaseType(GoEaseType.ExpoOut)
                    .onUpdate(tw =>
                    {
                        min = _uiLayout.GetMinBounds();
                        max = _uiLayout.GetMaxBounds();
                        height = Mathf.Abs(min.y - max.y);

                        // Each update reads the current height and moves the lower bound by height
                        // minus Value, leaving the layout Value tall; with height 10 and Value 4
                        // the lower bound rises by 6.
                        _uiLayout.Reshape(new Vector3(0, height - item.Value, 0), Vector3.zero, true);
                    }));

            }
            else
            {
                _uiLayout.SetBounds(min + Vector3.up , max);
            }
        }

        public override void Collapse(bool animated)
        {
            var min = _uiLayout.GetMinBounds();
            var max = _uiLayout.GetMaxBounds();

            if (animated)
            {
                var height = Mathf.Abs(min.y - max.y);
                var item = new TweenedHeight { Value = height };
                Go.to(item, 0.5f, new GoTweenConfig()
                    .floatProp("Value", 0)
                    .setEaseType(GoEaseType.ExpoOut)
                    .onUpdate(tw =>
                    {
                        min = _uiLayout.GetMinBounds();
                        max = _uiLayout.GetMaxBounds();
                        height = Mathf.Abs(min.y - max.y);

                        _uiLayout.Reshape(new Vector3(0, height - item.Value, 0), Vector3.zero, true);
                    }));
            }
            else
            {
                _uiLayout.SetBounds(min + Vector3.up, max);
            }
        }

        public override void Init(AccordionItem accordionItem)
        {
            _uiLayout = _scrollableArea.gameObject.GetComponent<tk2dUILayout>();
            var min = _uiLayout.GetMinBounds();
            var max = _uiLayout.GetMaxBounds();
            _height = Mathf.Abs(min.y - max.y);
            base.Init(accordionItem);
        }

        /// <summary>
        /// GoKit's floatProp tweens a property by name, so this holder needs a settable property
        /// called Value.
        /// </summary>
        private class TweenedHeight
        {
            public float Value { get; set; }
        }
    }
}
