/*
 * Displays the emotion menu and messages per side, either from a stored message or from a custom
 * text key, and raises events for sending, menu requests, disabling and destruction.
 */
using System;

using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.Emotions
{
    public interface IEmotionView : IDisposable
    {
        event Action<int> OnEmotionSend;

        event Action ShowEmotionMenu;

        event Action DisableEmotion;

        event Action OnDestroyEvent;

        bool ShowWindow { get; }

        void ApplyModel(IEmotionModel model);

        void Init(IBattleField battleField);

        void ShowEmotion(BattleFieldSide side, EmotionMessage message);

        void ShowCustomEmotion(BattleFieldSide side, string textKey);

        void ChangeSprites();

        void Hide();

        void Show();

        void SetMenuVisibility(bool visible);
    }
}
