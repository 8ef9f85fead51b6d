/*
 * Opens the artifact request popup for an artifact picked in the available list, and allows only
 * one such popup at a time. The opened view is remembered and cleared once it finishes hiding.
 */
using Minonix.Client.Gui.Services;
using Gui.Views.Popup.ArtifactRequestPopup.Domain;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class AvailableArtifactMediator : Mediator
	{
		[Inject, UsedImplicitly]
		public AvailableArtifactView View { get; private set; }
		
		[Inject, UsedImplicitly]
		public IViewManager ViewManager { get; private set; }
	    
		public override void OnRegister()
		{
			base.OnRegister();
			View.ArtifactSelected.AddListener(OnArtifactSelected);
		}
		
		public override void OnRemove()
		{
			View.ArtifactSelected.RemoveListener(OnArtifactSelected);
			base.OnRemove();
		}
		
		/// <summary>
		/// Non-null while a request popup is open; selections made during that time are ignored.
		/// </summary>
		private AbstractView _artifactRequestView;

		private void OnArtifactSelected(AvailableArtifactItemInfo artifactInfo)
		{
			if (_artifactRequestView != null)
			{
				return;
			}
			
			_artifactRequestView = ViewManager.AddViewToCurrent("ArtifactRequestPopup", artifactInfo);
			_artifactRequestView.OnHideViewComplete += OnHideArtifactRequestPopup;
		}
		
		private void OnHideArtifactRequestPopup(AbstractView abstractView)
		{
			// Unsubscribes before clearing, so the handler is removed from the same view it was
			// added to.
			_artifactRequestView.OnHideViewComplete -= OnHideArtifactRequestPopup;
			_artifactRequestView = null;
		}
	}
}
