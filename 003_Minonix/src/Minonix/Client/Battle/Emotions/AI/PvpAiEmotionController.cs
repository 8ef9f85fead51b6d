/*
 * Bot emotion controller for PvP battles; it adds nothing to AiEmotionController and passes every
 * constructor argument through unchanged.
 */
using Minonix.Client.Battle.Type;
using Motor.Model.Bot;
using UnityEngine;

namespace Minonix.Client.Battle.Emotions.AI
{
    public class PvpAiEmotionController : AiEmotionController
    {
        public PvpAiEmotionController(IEmotionModel model, IEmotionView view, BattleFieldSide side, IEmotionController opponentEmotionController, BotBehavior behavior) : base(model, view, side, opponentEmotionController, behavior)
        {
        }
    }
}
