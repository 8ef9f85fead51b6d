/*
 * Validates the player name as it is typed and submits it through IDataService. Each input change
 * first looks for characters other than letters, digits, whitespace, '.' and '_'. Any it finds are
 * shown to the player and the confirm button stays off. Otherwise the button is enabled only when
 * the trimmed length is 3 to 16. The save result is forwarded to the view's OnSuccess or OnFail.
 */
using System.Collections.Generic;
using Minonix.Client.Scripts.Core.Services;
using strange.extensions.mediation.impl;
using JetBrains.Annotations;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.Popup.AskNamePopup
{
    [UsedImplicitly]
    public class AskNameMediator : Mediator
    {
        /// <summary>
        /// Both bounds are inclusive and apply to the trimmed text; for example, "  ab  " counts as
        /// 2 and is rejected.
        /// </summary>
        private const int MinCharacters = 3;
        private const int MaxCharacters = 16;

        [Inject]
        public AskNamePopup View { get; set; }

		[Inject]
		public IDataService DataService { get; set; }

        private readonly List<string> _resolvedSymbols = new List<string>() {".", "_"};

        public override void OnRegister()
        {
            base.OnRegister();
            View.OnConfirmNameSignal.AddListener(OnConfirmName);
            View.OnInputChangeSignal.AddListener(OnInputChange);
        }

        private void OnInputChange(string s)
        {
            var unallowedSymbol = UnallowedSymbols(s);
            if (unallowedSymbol.Length > 0)
            {
                View.SetIncorrectSymbol(unallowedSymbol);
                return;
            }
            View.SetReadyViewState();
            var textLen = s.Trim().Length;

            if (textLen >= MinCharacters && textLen <= MaxCharacters)
            {
                View.ConfirmButton.SetEnabled(true);
            }
            else
            {
                View.ConfirmButton.SetEnabled(false);
            }
        }

        /// <summary>
        /// Returns every disallowed character in order, duplicates included; for example, "a!b!"
        /// gives "!!". An empty result means every character is allowed.
        /// </summary>
        private string UnallowedSymbols(string name)
        {
            var unallowedSymbols = string.Empty;

            for (var i = 0; i < name.Length; i++)
            {
                var symbol = name[i];
                // char.IsLetterOrDigit accepts any Unicode letter or digit, not only Latin ones.
                var isResolved = _resolvedSymbols.Contains(symbol.ToString()) || char.IsLetterOrDigit(symbol) || char.IsWhiteSpace(symbol);

                if (!isResolved)
                {
	                unallowedSymbols += symbol;
                }
            }

            return unallowedSymbols;
        }

        private void OnConfirmName(string s)
        {
	        // Sends the text as typed, without trimming.
	        DataService.SetCharacterName(s, OnSuccess, OnFail);
        }

        private void OnFail()
        {
            View.OnFail();
        }

        private void OnSuccess()
        {
            View.OnSuccess();
        }

        public override void OnRemove()
        {
            View.OnConfirmNameSignal.RemoveListener(OnConfirmName);
            View.OnInputChangeSignal.RemoveListener(OnInputChange);
            base.OnRemove();
        }
    }
}
