/*
 * Manages views on UI layers. It adds views by name with optional value objects, either directly,
 * on top of the current view or in a queue. It closes or clears views by layer and controls a
 * blackout overlay. OnAddView carries a view name, its value object and a layer.
 */
using System;

namespace Minonix.Client.Gui.Services
{
    public interface IViewManager
    {
        event Action<string, IValueObject, ViewLayer> OnAddView;

        void StartShowViews(UILayer layer);
        AbstractView AddView(string viewName, IValueObject viewVo = null);
        AbstractView AddViewToCurrent(string viewName, IValueObject viewVo);
        AbstractView AddViewInQueque(string viewName, IValueObject viewVo);
        AbstractView SetView(string viewName, IValueObject viewVo = null);
        void SetBlackOut(float value, float time);
        /// <summary>
        /// skipSystemViews defaults to true, so a call without it passes true.
        /// </summary>
        void CloseAllViews(bool skipSystemViews = true);
        void CloseAllViewsOnLayer(string viewName, bool skipSystemViews = true);
        /// <summary>
        /// The overloads pick the layer either from a view name or directly as a UILayer.
        /// </summary>
        void CloseAllViewsOnLayer(UILayer layer, bool skipSystemViews = true);
        void ClearLayer(UILayer layer, bool skipSystemViews = true);
		AbstractView GetView(string name);
        bool IsViewActiveAndEnabled(string name);
        void SetBlackOutToTop(bool flag, bool systemView = false);
        int GetCountViews();
    }
}
