/*
 * Sends and receives emotions by integer id after being initialized with the battlefield, and is
 * disposable.
 */
using System;

namespace Minonix.Client.Battle.Emotions
{
    public interface IEmotionController : IDisposable
    {
        event Action<int> EmotionSending;

        event Action<int> EmotionReceiving;

        void Init(IBattleField battleField);
    }
}
