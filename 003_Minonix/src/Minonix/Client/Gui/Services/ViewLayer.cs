/*
 * Manages the popups of one UI layer. Each view is instantiated from a prefab once and cached by
 * name, and a linked list holds the views that are waiting or showing. When a view is shown, it
 * subscribes to OnCloseView and OnHideViewComplete. Those handlers take closed views off the list
 * and show the next one, which is the entry now last in the list. Through IViewManager, the layer
 * fades the shared blackout in and out and raises it for system popups or views marked IsAddToTop.
 * AddViewToQueque only enqueues a view; StartShowViews later shows the first entry.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using UnityEngine;

namespace Minonix.Client.Gui.Services
{
    public class ViewLayer
    {
        private const float BlackScreenAlpha = 0.6f;
        private const string SystemPopupTag = "SystemPopup";
        
        private readonly Transform _layerTransform;

        /// <summary>
        /// Instances live here from their first request until ClearLayer destroys them, so repeated
        /// requests for one name reuse one object and only replace its ValueObject.
        /// </summary>
        private readonly Dictionary<string, AbstractView> _createdViews = new Dictionary<string, AbstractView>();
        /// <summary>
        /// Insertion order is kept. The last node is treated as the current view, and closing it
        /// reveals the node before it.
        /// </summary>
        private readonly LinkedList<AbstractView> _viewsInQueque = new LinkedList<AbstractView>();
        private readonly IViewManager _viewManager;

        public ViewLayer(Transform layerTransform, IViewManager viewManager)
        {
            _layerTransform = layerTransform;

            _viewManager = viewManager;
        }

        public Dictionary<string, AbstractView> CreatedViews
        {
            get { return _createdViews; }
        }

        public int ViewsInQuequeCount
        {
            get { return _viewsInQueque.Count; }
        }

        private AbstractView CurrentView
        {
            // Yields the newest entry, or null when the list is empty.
            get { return _viewsInQueque.Count > 0 ? (_viewsInQueque.Last == null ? _viewsInQueque.First.Value : _viewsInQueque.Last.Value) : null; }
        }

        public void StartShowViews()
        {
            ShowView();
        }

        public AbstractView AddView(string viewName, IValueObject abstractViewVo)
        {
            var abstractView = CreateView(viewName);
            abstractView.ValueObject = abstractViewVo;
            // A view already in the queue is not added again, since CreateView returns the cached
            // instance for a name.
            if (!_viewsInQueque.Contains(abstractView))
            {
                _viewsInQueque.AddLast(abstractView);
            }

            // Shows the view only when it is the single entry. Later views wait until the one
            // above them closes. If the name was already the lone entry and is visible, ShowView
            // returns early.
            if (_viewsInQueque.Count == 1)
            {
                ShowView(abstractView);
            }

            return abstractView;
        }
        
        /// <summary>
        /// Replaces what is on screen without dropping it. The current view stays in the list, is
        /// flagged with ShowViewOnHide and is hidden. OnHideViewComplete then shows the new last
        /// entry. When that entry closes later, the hidden view becomes current again and is shown.
        /// </summary>
        public AbstractView SetView(string viewName, IValueObject abstractViewVo)
        {
            var abstractView = CreateView(viewName);
            abstractView.ValueObject = abstractViewVo;

            if (_viewsInQueque.Count > 0)
            {
                var current = CurrentView;
                current.ShowViewOnHide = true;
                // A replacement for a top view is also put on top and marked IsHideAnother.
                // Closing it then re-shows the view it covered.
                if (current.IsAddToTop)
                {
                    abstractView.IsAddToTop = true;
                    abstractView.IsHideAnother = true;
                }
                _viewsInQueque.AddLast(abstractView);
                current.Hide();
            }
            else
            {
                _viewsInQueque.AddLast(abstractView);
                ShowView(abstractView);
            }
            return abstractView;
        }

        /// <summary>
        /// Shows the new view at once on top of the current one without hiding it. Only the newest
        /// view keeps the IsAddToTop flag.
        /// </summary>
        public AbstractView AddViewToCurrent(string viewName, IValueObject abstractViewVo)
        {
            var abstractView = CreateView(viewName);
            abstractView.ValueObject = abstractViewVo;

            var current = CurrentView;
            if (current != null)
            {
                abstractView.IsAddToTop = true;
                if (current.IsAddToTop)
                {
                    current.IsAddToTop = false;
                }
            }

            _viewsInQueque.AddLast(abstractView);
            ShowView(abstractView);
            
            return abstractView;
        }

        /// <summary>
        /// Enqueues without showing. The view appears through StartShowViews or when a view above
        /// it closes.
        /// </summary>
        public AbstractView AddViewToQueque(string viewName, IValueObject abstractViewVo)
        {
            var abstractView = CreateView(viewName);
            abstractView.ValueObject = abstractViewVo;

            if (!_viewsInQueque.Contains(abstractView))
            {
                _viewsInQueque.AddLast(abstractView);
            }
            
            return abstractView;
        }
        
        public void CloseAll(bool skipSystemViews = true)
        {
            LinkedListNode<AbstractView> lastNode = _viewsInQueque.Last;

            while (lastNode != null)
            {
                LinkedListNode<AbstractView> currentNode = lastNode;
                // Previous is read before the current node is removed, so the backward walk can go
                // on after the node leaves the list.
                lastNode = lastNode.Previous;
                AbstractView view = currentNode.Value;

                // With skipSystemViews, null entries and system popups stay queued and open.
                if (skipSystemViews && (view == null || view.tag == SystemPopupTag))
                {
                    continue;
                }

                // do not need to start hiding animation
                view.ForceClose = true;

                // The layer's close and hide handlers are detached before Close, so closing here
                // does not make this layer show another view from the list.
                view.OnCloseView -= OnCloseViewComplete;
                view.IsAddedCloseCallback = false;

                view.OnHideViewComplete -= OnHideViewComplete;

                view.Close();

                if (view.tag == SystemPopupTag)
                {
                    _viewManager.SetBlackOutToTop(false, true);
                }
                else if (view.IsAddToTop)
                {
                    _viewManager.SetBlackOutToTop(false, false);
                }

                view.RestoreDefault();

                RemoveViewFromQueque(view);
            }

            // The blackout fades out over 1 s only when nothing is left, for example when no
            // system popup was skipped.
            if (_viewsInQueque.Count == 0)
            {
                _viewManager.SetBlackOut(0, 1f);
            }
        }

        public AbstractView GetView(string name)
        {
            AbstractView result;
            // Returns null for a name never created on this layer or already cleared.
            _createdViews.TryGetValue(name, out result);
            
            return result;
        }

        public void ClearLayer(bool skipSystemViews = true)
        {
            // Keys are collected first because removing from a Dictionary while enumerating it
            // throws. Destroyed views are instantiated again on their next request.
            var viewsToClear = new List<string>();

            foreach (var viewKvp in CreatedViews)
            {
                if (skipSystemViews && viewKvp.Value.tag == SystemPopupTag)
                {
                    continue;
                }
                
                viewsToClear.Add(viewKvp.Key);
            }

            for (var i = 0; i < viewsToClear.Count; i++)
            {
                var view = viewsToClear[i];
                var abstractView = _createdViews[view];
                _createdViews.Remove(view);
                UnityEngine.Object.Destroy(abstractView.gameObject);
            }
        }

        private AbstractView CreateView(string viewName)
        {
            AbstractView abstractView;

            if (_createdViews.TryGetValue(viewName, out abstractView))
            {
                return abstractView;
            }

            // Looks in the asset manager first, then falls back to Resources. The new instance is
            // parented to the layer and kept inactive until ShowView.
            var prefab = HeroesAssetManager.Instance.GetAsset<AbstractView>("UI/Popups/" + viewName + ".prefab");
            if (prefab == null)
            {
                prefab = Resources.Load<AbstractView>("Prefabs/Popups/" + viewName);
            }

            abstractView = UnityEngine.Object.Instantiate(prefab);

            abstractView.transform.SetParent(_layerTransform);
            abstractView.gameObject.SetActive(false);
            abstractView.Name = viewName;

            _createdViews.Add(viewName, abstractView);
            
            return abstractView;
        }

        private void ShowView(AbstractView popup = null)
        {
            if (_viewsInQueque.Count == 0)
            {
                return;
            }

            // With no argument, the first queued view is shown.
            popup = popup ?? _viewsInQueque.First.Value;

            // An already active view is left as it is, so its handlers are not attached again.
            if (popup.gameObject.activeSelf)
            {
                return;
            }
            
            popup.gameObject.SetActive(true);

            if (!popup.IsAddedCloseCallback)
            {
                popup.OnCloseView += OnCloseViewComplete;
                popup.IsAddedCloseCallback = true;
            }

            popup.OnHideViewComplete += OnHideViewComplete;
            // Dims the screen to alpha 0.6 over 0.3 s each time a view is shown.
            _viewManager.SetBlackOut(BlackScreenAlpha, 0.3f);

            if (popup.tag == SystemPopupTag)
            {
                _viewManager.SetBlackOutToTop(true, true);
            }
            else if (popup.IsAddToTop)
            {
                popup.ChangeDepth(isUp: true);
                _viewManager.SetBlackOutToTop(true, false);
            }

            popup.Initialize();

        }

        private void OnCloseViewComplete(AbstractView view)
        {
            view.OnCloseView -= OnCloseViewComplete;
            view.IsAddedCloseCallback = false;

            // After removal, CurrentView is the next newest entry. For example, with [A, B],
            // closing B shows A. If A is already active, ShowView leaves it alone.
            RemoveViewFromQueque(view);

            if (view.tag == SystemPopupTag)
            {
                _viewManager.SetBlackOutToTop(false, true);
            }
            
            if (view.IsAddToTop)
            {
                view.IsAddToTop = false;
                _viewManager.SetBlackOutToTop(false, false);
                if (view.IsHideAnother)
                {
                    view.IsHideAnother = false;

                    var abstractView = CurrentView;
                    if (abstractView != null)
                    {
                        ShowView(abstractView);
                    }
                }
            }
            else if (_viewsInQueque.Count > 0)
            {
                var abstractView = CurrentView;
                if (abstractView != null)
                {
                    ShowView(abstractView);
                }
            }

            if (_viewsInQueque.Count == 0)
            {
                // The last close fades the blackout out over 0.5 s.
                _viewManager.SetBlackOut(0, 0.5f);
            }
        }

        private void OnHideViewComplete(AbstractView view)
        {
            // Used by the SetView path. Once the hidden view finishes hiding, the view appended
            // after it is shown.
            view.OnHideViewComplete -= OnHideViewComplete;

            if (view.ShowViewOnHide)
            {
                if (_viewsInQueque.Count > 0)
                {
                    view.ShowViewOnHide = false;
                    ShowView(_viewsInQueque.Last.Value);
                }
            }
        }

        private void RemoveViewFromQueque(AbstractView view)
        {
            try
            {
                _viewsInQueque.Remove(view);
            }
            catch (Exception)
            {
                var viewName = view == null ? string.Empty : view.Name;
                Minonix.Utils.Logger.LogService.Error(this, Minonix.Core.Logger.LogType.Game, "[ViewLayer] CloseAll(), currentNode is null. " + viewName);
            }
        }
    }
}
