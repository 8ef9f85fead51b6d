/*
 * Renders one clan artifact request row in a pooled scroll list and lets the player give it a
 * vote. Initialize fills the row from an ArtifactRequestItem. Awake builds the small artifact card
 * once for each pooled view and fetches the vote signal from the GUI injection binder. OnGift
 * changes the held item and the row at once, then dispatches the signal with the request's
 * RequestId. The gift button handler is attached only while the object is enabled.
 */
using JetBrains.Annotations;
using SmartLocalization.Editor;
using UnityEngine;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Domain;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Signals;
using Gui.Views.Artifacts;
using Scripts.Factory;

namespace Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest
{
    public sealed class ArtifactRequestItemView : BaseScrollViewPoolItem<ArtifactRequestItem>
    {
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _giftButton;

        [SerializeField]
        [UsedImplicitly]
        private LocalizedText _playerNameText;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIProgressBar _giftProgressBar;

        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _giftCountText;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _checkMarket;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _playerRequest;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _characterRequest;

        /// <summary>
        /// Created in Awake to build the card and disposed in OnDestroy.
        /// </summary>
        private ArtifactFactory _factory;
        private SmallArtifactCardView _cardView;
        /// <summary>
        /// Kept so OnGift can change the vote fields and read RequestId after Initialize has run.
        /// </summary>
        private ArtifactRequestItem _data;
        private VoteForArtifactSignal _voteSignal;

        /// <summary>
        /// Both branches set every widget, because a pooled view may still show the state of an
        /// earlier request.
        /// </summary>
        public override void Initialize(ArtifactRequestItem data)
        {
            _data = data;
            // Full requests show the name, card, request markers, the count, a full bar and the
            // check mark, with no gift button.
            if (_data.VotesReceived >= _data.Artifact.RequiredVotes)
            {
                _playerNameText.UpdateValue(LocalizedTextKey.ClanArtifactRequestBy, _data.CharacterName);
                _cardView.ApplyModel(_data.Artifact);
                _playerRequest.SetActive(!_data.CharacterRequest);
                _characterRequest.SetActive(_data.CharacterRequest);
                _giftProgressBar.gameObject.SetActive(true);
                _giftCountText.text = string.Format("{0}/{1}", _data.VotesReceived, _data.Artifact.RequiredVotes);
                // A full request fills the bar; for example 3 votes of 3 required gives "3/3" and
                // a value of 1.0.
                _giftProgressBar.SetValue(_data.VotesReceived / (float)_data.Artifact.RequiredVotes, true);
                _checkMarket.SetActive(true);
                _giftButton.gameObject.SetActive(false);
                return;
            }

            _playerNameText.UpdateValue(LocalizedTextKey.ClanArtifactRequestBy, data.CharacterName);
            _giftCountText.text = string.Format("{0}/{1}", data.VotesReceived, data.Artifact.RequiredVotes);
            // The bar is hidden at zero votes; for example 2 votes of 5 shows "2/5" and a bar
            // value of 0.4.
            _giftProgressBar.gameObject.SetActive(data.VotesReceived > 0);
            if (data.VotesReceived > 0)
                _giftProgressBar.SetValue(data.VotesReceived / (float)data.Artifact.RequiredVotes);
            _cardView.ApplyModel(data.Artifact);
            // The player's own request never shows the check mark or the gift button, whatever the
            // vote flags say.
            _checkMarket.SetActive(data.AlreadyVoted && data.CharacterRequest == false);
            _giftButton.gameObject.SetActive(data.VoteAvailable && data.CharacterRequest == false);
            _playerRequest.SetActive(!_data.CharacterRequest);
            _characterRequest.SetActive(_data.CharacterRequest);
        }

        protected override void Awake()
        {
            base.Awake();
            _factory = new ArtifactFactory();
            // The card is parented under this row with a fixed local offset and a scale of 0.85 so
            // it sits inside the row layout.
            _cardView = _factory.GetSmallArtifactCardView();
            _cardView.transform.parent = transform;
            _cardView.transform.localPosition = new Vector3(2.1f, -2.0f, -0.01f);
            _cardView.transform.localScale = Vector3.one * 0.85f;

            // The signal comes from the GUI context's injection binder here, so GuiBootstrap must
            // be set up before this Awake runs.
            var injectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            _voteSignal = injectionBinder.GetInstance<VoteForArtifactSignal>();
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            // Subscribing here and removing in OnDisable keeps one handler per enable cycle, so
            // re-enabling a pooled row does not stack clicks.
            _giftButton.OnClick += OnGift;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _giftButton.OnClick -= OnGift;
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _factory.Dispose();
        }

        private void OnGift()
        {
            // Guards against repeated clicks, because the first click clears VoteAvailable below.
            if(_data.VoteAvailable == false)
            {
                return;
            }

            // The row shows the new vote before any server reply; for example 2/5 becomes 3/5 with
            // the bar at 0.6, the check mark on and the button hidden.
            _data.VotesReceived += 1;
            _data.VoteAvailable = false;
            _giftCountText.text = string.Format("{0}/{1}", _data.VotesReceived, _data.Artifact.RequiredVotes);
            _giftProgressBar.SetValue(_data.VotesReceived / (float)_data.Artifact.RequiredVotes, true);
            _checkMarket.SetActive(true);
            _giftButton.gameObject.SetActive(false);
            _voteSignal.Dispatch(_data.RequestId);
        }
    }
}
