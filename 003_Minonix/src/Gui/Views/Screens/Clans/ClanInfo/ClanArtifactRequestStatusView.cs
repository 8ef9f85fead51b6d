/*
 * Panel view for clan artifact requests that shows either the request button or the request list,
 * plus the votes left for today. Clicks on the request button go out through RequestSignal for the
 * mediator to handle. Disabling the view hides both parts and clears the list.
 */
using System.Collections.Generic;
using Minonix.Client.Common;
using JetBrains.Annotations;
using Scripts.Common;
using strange.extensions.signal.impl;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Domain;

namespace Gui.Views.Screens.Clans.ClanInfo
{
    public sealed class ClanArtifactRequestStatusView : View
    {
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _requestButton;

        [SerializeField]
        [UsedImplicitly]
        private Text _requestCountText;

        [SerializeField]
        [UsedImplicitly]
        private ArtifactRequest.ArtifactRequestListView _artifactRequestList;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _artifactRequestObject;

        private ArtifactRequestStatusData _data;
        private readonly Signal _requestSignal = new Signal();

        public Signal RequestSignal
        {
            get { return _requestSignal; }
        }

        /// <summary>
        /// Set from outside; the mediator turns it on while loading and off after the rows are
        /// filled.
        /// </summary>
        public GameObject Loader { get; set; }

        public void ApplyModel(ArtifactRequestStatusData data)
        {
            _data = data;
            UpdateVotesCount(_data.VotesLeft);
        }

        public void UpdateArtifactRequests(List<ArtifactRequestItem> artifacts)
        {
            _artifactRequestList.InitializeList(artifacts);
        }

        /// <summary>
        /// The two parts are exclusive: true shows the button and hides the list, and false does
        /// the reverse.
        /// </summary>
        public void EnableRequest(bool enable)
        {
            _requestButton.gameObject.SetActive(enable);
            _artifactRequestObject.gameObject.SetActive(!enable);
        }

        public void UpdateVotesCount(int count)
        {
            // The text is the localized "GiftLeftToday" value followed by a space and the count.
            var textValue = LanguageManager.Instance.GetTextValue("GiftLeftToday");
            _requestCountText.text = string.Format("{0} {1}", textValue, count);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _requestButton.OnClick += OnRequest;
        }

        protected override void OnDisable()
        {
            // Hiding both parts leaves EnableRequest to pick one again on the next update.
            _requestButton.gameObject.SetActive(false);
            _artifactRequestObject.gameObject.SetActive(false);
            _artifactRequestList.Clear();
            _requestButton.OnClick -= OnRequest;
            base.OnDisable();
        }

        private void OnRequest()
        {
            _requestSignal.Dispatch();
        }
    }
}
