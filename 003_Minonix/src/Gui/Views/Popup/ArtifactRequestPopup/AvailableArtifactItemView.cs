/*
 * Pooled row of the available-artifact list that shows a scaled-down artifact card and the
 * required vote count. It keeps its item so a click handler can read which artifact was chosen.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Gui.Views.Artifacts;
using Gui.Views.Popup.ArtifactRequestPopup.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class AvailableArtifactItemView : BaseScrollViewPoolItem<AvailableArtifactItemInfo>
	{
		[SerializeField, UsedImplicitly]
		private Text _text;

		private ArtifactFactory _factory;
		private ArtifactCardView _cardView;
		
		/// <summary>
		/// Read by AvailableArtifactView when this row is clicked.
		/// </summary>
		public AvailableArtifactItemInfo Data { get; private set; }
		
		public override void Initialize(AvailableArtifactItemInfo data)
		{
			Data = data;
			
			_cardView.ApplyModel(data.Artifact);

			_text.text = data.Artifact.RequiredVotes.ToString();
		}

		protected override void Awake()
		{
			base.Awake();

			// One factory per row, used for the card and disposed in OnDestroy.
			_factory = new ArtifactFactory();
			
			_cardView = _factory.GetArtifactCardView();
			_cardView.transform.parent = transform;
			_cardView.transform.localPosition = new Vector3(1.9f ,-2.8f, 0f);
			_cardView.transform.localScale = Vector3.one * 0.6f;
		}

		private void OnDestroy()
		{
			_factory.Dispose();
		}
	}
}
