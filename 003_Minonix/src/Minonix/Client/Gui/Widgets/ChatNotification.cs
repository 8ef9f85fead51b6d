/*
 * Pops up a chat notice showing the sender's clan name and the message text whenever a chat
 * message arrives from another character. The message listener and click handler are attached in
 * OnEnable and removed in OnDisable. Signals are injected, but if not yet set they are fetched
 * from the GUI context's injection binder. A notice scales in over 0.5 s, waits one second in a
 * coroutine and scales out; a new message stops that pending wait. Clicking the notice dispatches
 * the open-chat signal and hides it.
 */
using System;
using System.Collections;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using static Core.Services.Chat.ChatSignals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets
{
    public class ChatNotification : View
    {

        [Inject, UsedImplicitly]
        public IClanModel ClanModel { get; private set; }

        [Inject, UsedImplicitly]
        public OpenChatSignal OpenChatPopupSignal { get; private set; }

        [Inject, UsedImplicitly]
        public MessageRecievedSignal MessageRecievedSignal { get; private set; }

        [SerializeField] private GameObject _notification;
        [SerializeField] private UnityEngine.UI.Text _name;
        [SerializeField] private UnityEngine.UI.Text _message;
        [SerializeField] private tk2dUIItem _uiItem;

        private bool _isInitedTexts;
        
        /// <summary>
        /// Handle of the one-second wait before hiding; it is only set after a show tween
        /// completes.
        /// </summary>
        private Coroutine _currentCoroutine;

        protected override void Start()
        {
            base.Start();
            
            // Starts hidden; only an incoming message turns it on.
            _notification.SetActive(false);
        }

        private void OnEnable()
        {
            _uiItem.OnClick += UiItemOnOnClick;
            
            // If injection has not set the property yet, it is taken from the binder so the
            // listener can still be added.
            MessageRecievedSignal = MessageRecievedSignal ??
                                    GuiBootstrap.Instance.GuiContext.injectionBinder
                                        .GetInstance<MessageRecievedSignal>();
            MessageRecievedSignal.AddListener(OnRecieveMessage);
        }

        private void UiItemOnOnClick()
        {
            OpenChatPopupSignal = OpenChatPopupSignal ??
                                  GuiBootstrap.Instance.GuiContext.injectionBinder
                                      .GetInstance<OpenChatSignal>();
            // Opening the chat also hides the notice at once.
            OpenChatPopupSignal.Dispatch();
            
            HideNotifaction();
        }

        private void OnDisable()
        {
            _uiItem.OnClick -= UiItemOnOnClick;
            
            // Uses the same signal instance resolved in OnEnable, so the listener added there is
            // the one removed.
            MessageRecievedSignal.RemoveListener(OnRecieveMessage);
        }

        private void OnRecieveMessage(ChatMessage chatMessage)
        {
            // Messages sent by the local character never show a notice.
            if(chatMessage.SenderId == App.Instance.UserData.CharacterId) return;
            
            _notification.SetActive(true);

            // Stops a pending hide from an earlier message, so the new notice gets its full
            // one-second display.
            if (_currentCoroutine != null)
            {
                StopCoroutine(_currentCoroutine);
            }
            
            if (_isInitedTexts)
            {
                InitData(chatMessage);
                ShowNotification();
            }
            else
            {
                //init in begin to set size _message box. Delaied on _name will be

                _isInitedTexts = true;
                StartCoroutine(CallActionOnEndFrameWithDelayed(() =>
                {
                    InitData(chatMessage);
                    ShowNotification();
                }));
            }
        }

        private void InitData(ChatMessage chatMessage)
        {
            // The sender's name comes from the clan model by sender id, not from the message
            // itself.
            _name.text = ClanModel.GetMemberName(chatMessage.SenderId);
            _message.text = chatMessage.Body;
        }

        private IEnumerator CallActionWithDelayed(float delay, Action action)
        {
            // Waits in scaled game time, so it stretches or stalls with Time.timeScale.
            yield return new WaitForSeconds(delay);

            action.Invoke();
        }

        private IEnumerator CallActionOnEndFrameWithDelayed(Action action)
        {
            yield return new WaitForEndOfFrame();

            action.Invoke();
        }

        private void ShowNotification()
        {
            _notification.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
            // Stops any running tween on the notice, including a hide in progress, before starting
            // the 0.5 s BackOut grow from 0.1 to full size.
            Go.killAllTweensWithTarget(_notification.transform);
            Go.to(_notification.transform, 0.5f, new GoTweenConfig()
                .scale(Vector3.one)
                .setEaseType(GoEaseType.BackOut)
                .onComplete((tween) =>
                {
                    // The one-second wait starts only after the grow finishes, so a notice stays
                    // fully visible for about 1 s.
                    _currentCoroutine = StartCoroutine(CallActionWithDelayed(1f, HideNotifaction));
                }));
        }
        
        private void HideNotifaction()
        {
            Go.to(_notification.transform, 0.5f, new GoTweenConfig()
                .scale(new Vector3(0.1f, 0.1f, 0.1f))
                .setEaseType(GoEaseType.BackIn)
                .onComplete((tween) =>
                {
                    // Scale goes back to one before deactivation; the next show sets 0.1 again
                    // before tweening.
                    _notification.transform.localScale = Vector3.one;
                    _notification.SetActive(false);
                }));
        }
    }
}
