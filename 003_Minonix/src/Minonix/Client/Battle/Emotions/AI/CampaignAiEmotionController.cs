/*
 * Bot emotion controller for campaign battles: for a custom emotion it does what the base class
 * does and then also shows the custom text in the view on its own side.
 */
using Motor.Model.Bot;

namespace Minonix.Client.Battle.Emotions.AI
{
    public class CampaignAiEmotionController : AiEmotionController
    {
        public CampaignAiEmotionController(IEmotionModel model, IEmotionView view, Battle.Type.BattleFieldSide side, IEmotionController opponentEmotionController, BotBehavior behavior) : base(model, view, side, opponentEmotionController, behavior)
        {
        }

        protected override void SendCustomEmotion(string textKey)
        {
            base.SendCustomEmotion(textKey);

            _view.ShowCustomEmotion(_side, textKey);
        }
    }
}
