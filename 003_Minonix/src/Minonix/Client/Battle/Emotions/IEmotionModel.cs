/*
 * Holds emotion messages keyed by integer id, a container for each battlefield side, and a flag
 * that switches emotions off.
 */
using System.Collections.Generic;

using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.Emotions
{
    public interface IEmotionModel
    {
        Dictionary<int, EmotionMessage> EmotionMessages { get; }

        bool DisableEmotion { get; set; }

        Dictionary<BattleFieldSide, SideEmotionContainer> SideEmotionContainers { get; }

        void AddEmotionMessage(EmotionMessage emotionMessage);

        EmotionMessage GetEmotionMessage(int id);
    }
}
