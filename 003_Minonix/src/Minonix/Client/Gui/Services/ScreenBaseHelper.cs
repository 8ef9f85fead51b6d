using Minonix.Client.Gui.Services;
using UnityEngine;
using strange.framework.api;

namespace Minonix.Client.Gui.Services
{
	public class ScreenBaseHelper : MonoBehaviour
	{
		[SerializeField] private Transform _mapContent;

		private IViewManager _viewManager;
		private GuiBootstrap _guiBootstrap;

		private void Awake()
		{
			// GuiBootstrap.Awake must already have run, or Instance is null here.
			_guiBootstrap = GuiBootstrap.Instance;
			_viewManager = _guiBootstrap.GuiContext.injectionBinder.GetInstance<IViewManager>();
			_guiBootstrap.RegisterNavigationService();

			if (_mapContent != null) _mapContent.parent = _guiBootstrap.transform; //hot fix, to avoid the situation when we move to screen before starting async map loading
			// The modal layer is cleared both when this screen base starts and when it is
			// destroyed.
			_viewManager.ClearLayer(UILayer.UI_LAYER_MODAL);
		}

		private void OnDestroy()
		{
			_viewManager.ClearLayer(UILayer.UI_LAYER_MODAL);
			// Destroyed explicitly because, after reparenting to the persistent bootstrap, it no
			// longer unloads with this scene.
			if (_mapContent != null) Destroy(_mapContent.gameObject);
		}
	}
}
