/*
 * Emotion controller driven by bot behaviour. A trigger proxy listens to the opponent's emotion
 * controller and passes its triggers to a behaviour controller built from the bot behaviour. The
 * emotions that controller fires come back here to be sent and shown for this side. Custom emotion
 * keys go to SendCustomEmotion, which does nothing here and can be overridden.
 */
using Minonix.Client.Battle.Type;
using Motor.Model.Bot;

namespace Minonix.Client.Battle.Emotions.AI
{
    public class AiEmotionController : EmotionController
    {
        protected IEmotionController _opponentEmotionController;
        protected BotBehavior _behavior;
        protected BotBehaviorController _behaviorController;

        protected TriggerProxy TriggerProxy;

        public AiEmotionController(IEmotionModel model, IEmotionView view, BattleFieldSide side, IEmotionController opponentEmotionController, BotBehavior behavior)
            : base(model, view, side)
        {
            _opponentEmotionController = opponentEmotionController;
            _behavior = behavior;
            _behaviorController = new BotBehaviorController(_behavior);
            _behaviorController.EmotionTriggered += BehaviorControllerOnEmotionTriggered;
            // The proxy is built for the right side, with the opponent's controller as its source.
            TriggerProxy = new TriggerProxy(BattleFieldSide.Right, opponentEmotionController);
            TriggerProxy.Triggered += TriggerHandler;
        }

        public override void Dispose()
        {
            _behaviorController.EmotionTriggered -= BehaviorControllerOnEmotionTriggered;
            TriggerProxy.Triggered -= TriggerHandler;
        }

        protected override void SendEmotion(int emotion)
        {
            base.SendEmotion(emotion);

            // The base send always runs. Only the local display depends on DisableEmotion and on
            // the model having a message for the emotion.
            if (_model.DisableEmotion)
                return;

            var emotionMessage = _model.GetEmotionMessage(emotion);
            if (emotionMessage != null)
                _view.ShowEmotion(_side, emotionMessage);
        }

        protected virtual void SendCustomEmotion(string textKey)
        {
        }

        /// <summary>
        /// Emotion types other than the custom key are sent as their integer value.
        /// </summary>
        private void BehaviorControllerOnEmotionTriggered(EmotionType emotionType, string customEmotionKey)
        {
            if (emotionType == EmotionType.CustomEmotionKey)
                SendCustomEmotion(customEmotionKey);
            else
                SendEmotion((int)emotionType);
        }

        private void TriggerHandler(Trigger trigger)
        {
            _behaviorController.HandleTrigger(trigger);
        }

    }
}
