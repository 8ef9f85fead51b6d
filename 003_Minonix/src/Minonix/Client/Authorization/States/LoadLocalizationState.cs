/*
 * Loads the default localization text from Resources into the LanguageManager, keeps the manager
 * alive across scene loads, and then moves straight on to ShowDisconnectReason.
 */
using SmartLocalization;
using UnityEngine;

namespace Minonix.Client.Authorization.States
{
    public class LoadLocalizationState : Core.StateMachine.State<AuthStateCommand>
    {
        public LoadLocalizationState()
            : base()
        { }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            TextAsset dataToLoad = Resources.Load<TextAsset>("Localization/default_localization");
            LanguageManager.Instance.AppendLanguageWithTextData(dataToLoad.text);
            LanguageManager.SetDontDestroyOnLoad();

            StateMachine.Transition(AuthStateCommand.ShowDisconnectReason);
        }
    }
}
