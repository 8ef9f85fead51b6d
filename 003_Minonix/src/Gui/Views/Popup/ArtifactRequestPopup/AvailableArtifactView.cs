/*
 * Popup listing the artifacts the player can request. Initialize fills the scroll list from the
 * AvailableArtifactData passed as ValueObject. A clicked row is forwarded through ArtifactSelected
 * with that row's item.
 */
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Gui.Views.Elements.Guardians;
using Gui.Views.Popup.ArtifactRequestPopup.Domain;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class AvailableArtifactView : BasePopup
	{
		[SerializeField, UsedImplicitly]
		private AvailableArtifactListView _artifactListView;
		
		private readonly Signal<AvailableArtifactItemInfo> _artifactSelected = new Signal<AvailableArtifactItemInfo>();
		
		private AvailableArtifactData _data;
		
		public Signal<AvailableArtifactItemInfo> ArtifactSelected
		{
			get { return _artifactSelected; }
		}
		
		public override void Initialize()
		{
			base.Initialize();
			
			_data = (AvailableArtifactData) ValueObject;

			_artifactListView.InitializeList(_data.Artifacts);
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();

			// Paired with the removal in OnDisable so repeated enabling does not add the handler
			// twice.
			_artifactListView.ItemClicked += OnItemClicked;
		}
		
		protected override void OnDisable()
		{
			_artifactListView.ItemClicked -= OnItemClicked;

			base.OnDisable();
		}

		private void OnItemClicked(AvailableArtifactItemView availableArtifactItemView)
		{
			// Data holds the item the pooled row was last initialized with.
			ArtifactSelected.Dispatch(availableArtifactItemView.Data);
		}
	}
}
