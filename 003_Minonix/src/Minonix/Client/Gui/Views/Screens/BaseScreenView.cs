/*
 * Screen that keeps one child view per type and shows one at a time. Awake builds the registry and
 * calls the subclass's CreateViews, which registers views through CreateView. OpenView hides the
 * previously opened view, activates the requested one and hands it a model through IScreenView.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Gui.Services;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Minonix.Client.Gui.Views.Screens
{
	public abstract class BaseScreenView : ScreenBase
	{
		private Dictionary<Type, strange.extensions.mediation.impl.View> _views;
		private Type _currentViewType;

		protected abstract void CreateViews();

		public void OpenView<T>(object model) where T : strange.extensions.mediation.impl.View, IScreenView
		{
			if (_currentViewType != null && _currentViewType != typeof(T))
			{
				_views[_currentViewType].gameObject.SetActive(false);
			}

			_currentViewType = typeof(T);

			strange.extensions.mediation.impl.View view;

			// An unregistered type ends the call here with nothing shown, after the previous view
			// has already been hidden.
			if (!_views.TryGetValue(_currentViewType, out view))
			{
				return;
			}

			if (!view.gameObject.activeSelf)
			{
				view.gameObject.SetActive(true);
			}

			((IScreenView)view).ApplyModel(model);
		}

		protected override void Awake()
		{
			base.Awake();

			_views = new Dictionary<Type, strange.extensions.mediation.impl.View>();
			CreateViews();
		}

		protected virtual T CreateView<T>(string path) where T : strange.extensions.mediation.impl.View
		{
			T prefab = HeroesAssetManager.Instance.GetAsset<T>(path);

			T view = Object.Instantiate(prefab);
			view.transform.parent = transform;
			view.transform.localPosition = Vector3.zero;

			// Views start inactive until OpenView selects them.
			view.gameObject.SetActive(false);

			// Dictionary.Add throws if the same view type is registered twice.
			_views.Add(typeof(T), view);

			return view;
		}
	}
}
