/*
 * Connects the emotion view and the network to the shared emotion model for the local player.
 * Subscriptions are made in the constructor, which also hands the model to the view, and are
 * removed in Dispose. Sent emotions are shown on this controller's side, and only Pvp battles
 * forward them to the server. Incoming emotions appear on the right side unless the player has
 * muted them.
 */
using Minonix.Client.Battle.Type;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Battle.Emotions
{
    public class PlayerEmotionController : EmotionController
    {
        public PlayerEmotionController(IEmotionModel model, IEmotionView view, BattleFieldSide side) : base(model, view, side)
        {
            NetworkManager.Instance.BattleManager.EmotionalMessage += OnEmotionalMessage;
            _view.OnEmotionSend += SendEmotion;
            _view.ShowEmotionMenu += OnShowEmotionMenu;
            _view.DisableEmotion += OnDisableEmotion;

            _view.ApplyModel(_model);
        }

        public override void Dispose()
        {
            // NetworkManager.Instance may already be null during teardown, so the network
            // unsubscribe is guarded.
            if (NetworkManager.Instance != null)
            {
                NetworkManager.Instance.BattleManager.EmotionalMessage -= OnEmotionalMessage;
            }
            _view.OnEmotionSend -= SendEmotion;
            _view.ShowEmotionMenu -= OnShowEmotionMenu;
            _view.DisableEmotion -= OnDisableEmotion;
        }

        protected override void SendEmotion(int emotion)
        {
            base.SendEmotion(emotion);

            // An unknown emotion id shows nothing locally, but in Pvp it is still sent to the
            // server.
            var message = _model.GetEmotionMessage(emotion);
            if (message != null)
            {
                _view.ShowEmotion(_side, message);
                _view.Hide();
            }

            if (App.Instance.BattleSettings.BattleType == Domain.BattleType.Pvp)
            {
                NetworkManager.Instance.BattleManager.ShowEmotion(emotion, success =>
                {
                }, 
                fail =>
                {
                });
            }
        }

        protected override void OnEmotionalMessage(int id)
        {
            base.OnEmotionalMessage(id);

            // Muting only suppresses incoming emotions; the player's own sent emotions are still
            // shown.
            if (_model.DisableEmotion == false)
            {
                var message = _model.GetEmotionMessage(id);
                _view.ShowEmotion(BattleFieldSide.Right, message);
            }
        }

        private void OnShowEmotionMenu()
        {
            if (_view.ShowWindow)
            {
                _view.Hide();
            }
            else
            {
                _view.Show();
            }
        }

        private void OnDisableEmotion()
        {
            // Flips the mute flag, then refreshes the icons; ChangeSprites reads the new value
            // from the model.
            _model.DisableEmotion = !_model.DisableEmotion;
            _view.ChangeSprites();
        }
    }
}
