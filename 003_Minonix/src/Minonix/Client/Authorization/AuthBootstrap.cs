/*
 * Builds the authorization state machine on Start and registers one state per AuthStateCommand. It
 * enters LoadLocalization first, then advances the machine once per frame from Update.
 */
using Minonix.Client.Authorization.States;
using Minonix.Client.Core.StateMachine;
using UnityEngine;

namespace Minonix.Client.Authorization
{
    public class AuthBootstrap : MonoBehaviour
    {
        private StateMachine<AuthStateCommand> _stateMachine;

        private void Start()
        {
            // All states are registered before the first Transition, so LoadLocalization is
            // already known when it is entered.
            _stateMachine = new StateMachine<AuthStateCommand>(gameObject);

            _stateMachine.AddState(AuthStateCommand.LoadLocalization, new LoadLocalizationState());
            _stateMachine.AddState(AuthStateCommand.ShowDisconnectReason, new ShowDisconnectReasonState());
            _stateMachine.AddState(AuthStateCommand.CheckConnection, new ConnectionCheckState());
            _stateMachine.AddState(AuthStateCommand.Initialize, new InitializationState());
            _stateMachine.AddState(AuthStateCommand.Authenticate, new AuthenticationState());
            _stateMachine.AddState(AuthStateCommand.Complete, new FinalState());

            _stateMachine.Transition(AuthStateCommand.LoadLocalization);
        }

        /// <summary>
        /// Unity calls Start before the first Update, so _stateMachine is set by the time this
        /// runs.
        /// </summary>
        public void Update()
        {
            _stateMachine.Update();
        }
    }
}
