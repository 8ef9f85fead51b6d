/*
 * Popup showing one artifact: its card, how many gifts it needs and the player's elements that use
 * it. Awake creates the card view, and Initialize fills it from the AvailableArtifactItemInfo
 * passed as ValueObject. The request button raises RequestSignal with the artifact id, which
 * ArtifactRequestMediator listens to.
 */
using System;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Gui.Views.Artifacts;
using Gui.Views.Popup.ArtifactRequestPopup.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using SmartLocalization;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class ArtifactRequestView : BasePopup
	{
		[SerializeField, UsedImplicitly]
		private tk2dUIItem _requestButton;
		
		[SerializeField, UsedImplicitly]
		private EvolvedItemListView _evolvedItemListView;
		
		[SerializeField, UsedImplicitly]
		private Text _giftNeededText;
		
		/// <summary>
		/// Creates the card view in Awake; disposed in OnDestroy.
		/// </summary>
		private ArtifactFactory _factory;
		private AvailableArtifactItemInfo _artifactInfo;
		private ArtifactCardView _cardView;
		
		private readonly Signal<int> _requestSignal = new Signal<int>();
		
		public Signal<int> RequestSignal
		{
			get { return _requestSignal; }
		}
		
		public override void Initialize()
		{
			base.Initialize();

			// Relies on Awake having already built _cardView.
			_artifactInfo = (AvailableArtifactItemInfo) ValueObject;

			String giftNeededPrefix = LanguageManager.Instance.GetTextValue("GiftsNeededHeader");
			// Shows the localized header followed by the vote count, for example the header text
			// then 15.
			_giftNeededText.text = string.Format("{0} {1}", giftNeededPrefix, _artifactInfo.Artifact.RequiredVotes);

			_cardView.ApplyModel(_artifactInfo.Artifact);

			_evolvedItemListView.InitializeList(_artifactInfo.EvolvedElements);
		}

		protected override void Awake()
		{
			base.Awake();

			_factory = new ArtifactFactory();

			_cardView = _factory.GetArtifactCardView();
			// Parents the card to the popup so it moves and hides with it.
			_cardView.transform.parent = transform;
			_cardView.transform.localPosition = new Vector3(0f ,4.6f, 0f);
			_cardView.transform.localScale = Vector3.one;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// Subscribed in OnEnable and removed in OnDisable, so a disabled popup sends no
			// requests and handlers do not stack on re-enable.
			_requestButton.OnClick += OnRequest;
		}

		protected override void OnDisable()
		{
			_requestButton.OnClick -= OnRequest;

			base.OnDisable();
		}

		protected override void OnDestroy()
		{
			_factory.Dispose();

			base.OnDestroy();
		}

		private void OnRequest()
		{
			RequestSignal.Dispatch(_artifactInfo.Artifact.Id);
		}
	}
}
