/*
 * Find-it page that points the player to a PvP league. OnInitialize sets the league sprite and
 * minimum score from Model.League, then fills the main text with a localized sentence built around
 * the league name. Clicks on the PvP button raise GoToPvpSignal, which the mediator handles.
 */
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using JetBrains.Annotations;
using SmartLocalization;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New.FindIt.FindInPvp
{
    public sealed class FindInPvpView
        : FindInView<FindElementInPvp>
    {
        [UsedImplicitly]
        [SerializeField]
        private tk2dSprite _leagueSprite;

        [UsedImplicitly]
        [SerializeField]
        private Text _leagueRank;

        [UsedImplicitly]
        [SerializeField]
        private Text _mainText;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _pvpButton;
        
        public Signal GoToPvpSignal { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            GoToPvpSignal = new Signal();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The league name key is built from the league identifier, e.g. identifier 3 gives
            // "PvpLeagueName_3".
            string leagueName = string.Format("{0}{1}", "PvpLeagueName_", Model.League.Identifier);

            // Sprite names follow the same identifier, e.g. "league_3".
            _leagueSprite.SetSprite(string.Format("league_{0}", Model.League.Identifier));
            _leagueRank.text = Model.League.MinScore.ToString();

            string missionBarrierName = LanguageManager.Instance.GetTextValue(Model.LocalizedKey);
            string leagueNameValue = LanguageManager.Instance.GetTextValue(leagueName);

            // If either the league name or the model's own localized text resolves to null or
            // empty, the main text is left as it was.
            if (string.IsNullOrEmpty(leagueNameValue) || string.IsNullOrEmpty(missionBarrierName))
                return;

            // The "FindChampionInPvpText" template receives the localized league name as its {0}
            // argument.
            _mainText.text = string.Format(
                LanguageManager.Instance.GetTextValue("FindChampionInPvpText"), LanguageManager.Instance.GetTextValue(leagueName));
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            // The click handler is attached in OnEnable and detached in OnDisable, so a disabled
            // page does not react and re-enabling it does not attach the handler twice.
            _pvpButton.OnClick += OnPvp;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _pvpButton.OnClick -= OnPvp;
        }

        private void OnPvp()
        {
            GoToPvpSignal.Dispatch();
        }
    }
}
