/*
 * Base for emotion controllers. It keeps the model, view and battle side for subclasses and raises
 * EmotionSending and EmotionReceiving through overridable hooks. It disposes itself when the view
 * reports destruction; subclasses provide Dispose.
 */
using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.Emotions
{
    public abstract class EmotionController : IEmotionController, System.IDisposable
    {
        public event System.Action<int> EmotionSending;
        public event System.Action<int> EmotionReceiving;

        protected readonly IEmotionModel _model;
        protected readonly IEmotionView _view;
        protected readonly BattleFieldSide _side;

        public abstract void Dispose();

        protected EmotionController(IEmotionModel model, IEmotionView view, BattleFieldSide side)
        {
            _model = model;
            _view = view;
            // The controller stays subscribed until the view's destroy event, which unhooks it and
            // calls Dispose.
            _view.OnDestroyEvent += OnDestroy;
            this._side = side;
        }

        /// <summary>
        /// Only forwards the battlefield to the view.
        /// </summary>
        public void Init(IBattleField battleField)
        {
            _view.Init(battleField);
        }

        protected virtual void SendEmotion(int emotion)
        {
            if (EmotionSending != null)
            {
                EmotionSending(emotion);
            }
        }

        protected virtual void OnEmotionalMessage(int id)
        {
            if (EmotionReceiving != null)
            {
                EmotionReceiving(id);
            }
        }

        private void OnDestroy()
        {
            _view.OnDestroyEvent -= OnDestroy;
            Dispose();
        }
    }
}
