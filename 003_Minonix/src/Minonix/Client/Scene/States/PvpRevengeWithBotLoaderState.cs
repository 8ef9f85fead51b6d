/*
 * Simulates a revenge request answered by a bot, with no server call. OnInitialize sets a request
 * time of 60 and a random refusal time, then shows the view. The state ends either on the user's
 * cancel click or on the view's bot-refusal event. Both paths detach both handlers, set the
 * refusal time to -1 and reach ShowCompleted.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Scene.States;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using Scripts.Loading;
using Minonix.Client.Scene;

namespace Minonix.Client.Scene.States
{
    public class PvpRevengeWithBotLoaderState : SceneState
    {
        private PvpLoaderView _pvpLoaderView;
        
        private const float RevengeWithBotRequestTime = 60f;

        private const float BotRevengeRefuseMinTime = 45f;
        private const float BotRevengeRefuseMaxTime = 57f;

        public PvpRevengeWithBotLoaderState(PvpLoaderView pvpLoaderView)
        {
            this._pvpLoaderView = pvpLoaderView;
            _pvpLoaderView.InitViewForRevenge();
        }

        protected override void OnInitialize()
        {
            App.Instance.NeverSleep = true;
            _pvpLoaderView.OnBotRefuseAction += OnBotRefuseTimeAction;
            _pvpLoaderView.OnClickCancelAction += OnUserCancelRefuseAction;
            _pvpLoaderView.RevengeRequestTime = RevengeWithBotRequestTime;
            // Unity's float Range includes both ends, so the refusal lands between 45 and 57,
            // always before the request time of 60.
            _pvpLoaderView.BotRevengeRefuseTime = UnityEngine.Random.Range(BotRevengeRefuseMinTime, BotRevengeRefuseMaxTime);
            _pvpLoaderView.Show(null);
        }

        private void OnUserCancelRefuseAction()
        {
            LogService.Warning(this, LogType.PvP, "Refuse Revenge with bot ");
            _pvpLoaderView.OnBotRefuseAction -= OnBotRefuseTimeAction;
            _pvpLoaderView.OnClickCancelAction -= OnUserCancelRefuseAction;
            _pvpLoaderView.BotRevengeRefuseTime = -1;
            // Here the transition happens before RevengeCancel runs; on the bot path it waits for
            // the view's callback.
            StateMachine.Transition(SceneStateCommand.ShowCompleted);
            _pvpLoaderView.RevengeCancel(true, null, true);
        }

        private void OnBotRefuseTimeAction()
        {
            LogService.Warning(this, LogType.PvP, "Refuse Revenge with bot ");
            _pvpLoaderView.OnBotRefuseAction -= OnBotRefuseTimeAction;
            _pvpLoaderView.OnClickCancelAction -= OnUserCancelRefuseAction;
            _pvpLoaderView.BotRevengeRefuseTime = -1;
            _pvpLoaderView.RevengeCancel(false, () =>
            {
                StateMachine.Transition(SceneStateCommand.ShowCompleted);
            }, true);
        }
    }
}
