/*
 * Drives the in-battle emotion UI: a pop-out button menu, plus one speech container per battle
 * side that shows text or an animated sprite and hides itself about 2.4 seconds later. Awake
 * fetches the statistics signal from the GUI injection binder. ApplyModel must run before Init,
 * because Init registers both side containers in the model's SideEmotionContainers dictionary, and
 * ShowEmotion later looks containers up there by side. Button clicks are not handled here; they
 * are turned into the OnEmotionSend, ShowEmotionMenu and DisableEmotion events for a controller.
 * The one exception is surrender, which calls the network battle manager directly. Update polls
 * the containers every frame to hide expired ones.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.Type;
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Client.Network;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using strange.framework.api;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.Emotions
{
    public class EmotionView : MonoBehaviour, IEmotionView, IDisposable
    {
        [SerializeField, UsedImplicitly]
        private SideEmotionContainer _leftSideContainer;

        [SerializeField, UsedImplicitly]
        private SideEmotionContainer _rightSideContainer;

        [Space, SerializeField, UsedImplicitly]
        private GameObject _emotionMenu;

        [SerializeField, UsedImplicitly]
        private GameObject _shadow;

        [SerializeField, UsedImplicitly]
        private Transform _buttonsMenu;

        [SerializeField, UsedImplicitly]
        private Transform[] _buttons;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _emotionMenuButton;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _disableEmotionButton;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _capitulationButton;

        /// <summary>
        /// Clickable emotion buttons; a button's list index plus one becomes the emotion id sent.
        /// </summary>
        [SerializeField, UsedImplicitly]
        private List<tk2dUIItem> _emotionButtons;

        /// <summary>
        /// Local positions of _buttons captured in Init, one per slot; GetOriginPosition reads them
        /// as the open and collapsed targets.
        /// </summary>
        private Vector3[] _originalLocalPosition;

        private IEmotionModel _model;
        private SendStatisticEventSignal _sendStatisticEventSignal;

        private const string SpriteDisableEmotion = "icon_mute";

        private const string SpriteShowMenu = "icon_messages";

        /// <summary>
        /// Toggled by Show and Hide; the controller reads it to decide which of the two to call
        /// next.
        /// </summary>
        public bool ShowWindow { get; private set; }

        public event Action<int> OnEmotionSend;

        public event Action ShowEmotionMenu;

        public event Action DisableEmotion;

        public event Action OnDestroyEvent;

        /// <summary>
        /// Only stores the model and deactivates both containers; the dictionary entries are added
        /// later by Init.
        /// </summary>
        public void ApplyModel(IEmotionModel model)
        {
            _model = model;
            AddContainer(_leftSideContainer);
            AddContainer(_rightSideContainer);
        }

        public void Init(IBattleField battleField)
        {
            // Shifts the whole view down by the battle offset; the buttons menu is then moved by
            // -x and +2y of the same offset.
            transform.position -= new Vector3(0, App.Instance.BattleShift.y, 0);
            _buttonsMenu.position += new Vector3(-App.Instance.BattleShift.x, 2 * App.Instance.BattleShift.y, 0);
            _buttonsMenu.gameObject.SetActive(true);

            // Records each button's authored position, then snaps every button onto slot 0 so the
            // menu starts collapsed.
            _originalLocalPosition = new Vector3[_buttons.Length];
            for (var i = 0; i < _buttons.Length; ++i)
            {
                _originalLocalPosition[i] = _buttons[i].transform.localPosition;
                _buttons[i].transform.localPosition = GetOriginPosition(i, 0);
            }

            for (var i = 0; i < _emotionButtons.Count; ++i)
            {
                _emotionButtons[i].OnClickUIItem += OnEmotionClick;
            }

            _disableEmotionButton.OnClick += DisableEmotesButtonClick;
            _emotionMenuButton.OnClick += EmotionMenuButtonClick;
            _capitulationButton.OnClick += CapitulationButtonClick;

            // InitContainer uses Dictionary.Add, so calling Init twice with the same model throws
            // because a side key already exists.
            InitContainer(battleField, BattleFieldSide.Left, _leftSideContainer);
            InitContainer(battleField, BattleFieldSide.Right, _rightSideContainer);
        }

        /// <summary>
        /// Unsubscribes the click handlers added in Init; OnDestroy also calls it.
        /// </summary>
        public void Dispose()
        {
            for (var i = 0; i < _emotionButtons.Count; ++i)
            {
                _emotionButtons[i].OnClickUIItem -= OnEmotionClick;
            }
            
            _emotionMenuButton.OnClick -= EmotionMenuButtonClick;
            _disableEmotionButton.OnClick -= DisableEmotesButtonClick;
            _capitulationButton.OnClick -= CapitulationButtonClick;
        }

        /// <summary>
        /// Fails with KeyNotFoundException for a side Init has not registered. Stamping
        /// TimeActivation restarts the 2.4 second auto-hide timer each time an emotion is shown.
        /// </summary>
        public void ShowEmotion(BattleFieldSide side, EmotionMessage message)
        {
            var sideContainer = _model.SideEmotionContainers[side];
            sideContainer.Container.SetActive(true);
            sideContainer.TimeActivation = Time.realtimeSinceStartup;
            if (message.TextEmotion)
            {
                ShowTextEmotion(sideContainer, message.LocalizedTextKey.ToString(), false);
            }
            else
            {
                ShowSpriteEmotion(sideContainer, message);
            }
        }

        public void ShowCustomEmotion(BattleFieldSide side, string textKey)
        {
            var sideContainer = _model.SideEmotionContainers[side];
            sideContainer.Container.SetActive(true);
            sideContainer.TimeActivation = Time.realtimeSinceStartup;
            ShowTextEmotion(sideContainer, textKey, true);
        }

        /// <summary>
        /// Swaps the two icons while emotions are muted: the menu button gets "icon_mute" and the
        /// disable button gets "icon_messages"; otherwise each button shows its own icon.
        /// </summary>
        public void ChangeSprites()
        {
            var sprite1 = SpriteShowMenu;
            var sprite2 = SpriteDisableEmotion;
            if (_model.DisableEmotion)
            {
                sprite1 = SpriteDisableEmotion;
                sprite2 = SpriteShowMenu;
            }
            _emotionMenuButton.GetComponent<tk2dSprite>().SetSprite(sprite1);
            _disableEmotionButton.GetComponent<tk2dSprite>().SetSprite(sprite2);
        }

        /// <summary>
        /// Loops down to index 1, so button 0 is never moved. The others all tween back onto slot 0
        /// together over 0.1 seconds.
        /// </summary>
        public void Hide()
        {
            for (var i = _buttons.Length - 1; i > 0; --i)
            {
                var originPosition = GetOriginPosition(i, 0);
                Go.to(_buttons[i].transform, 0.1f, new GoTweenConfig()
                    .localPosition(originPosition, false)
                    .setEaseType(GoEaseType.ExpoOut));
            }

            _emotionMenu.SetActive(false);
            _shadow.SetActive(false);

            ShowWindow = false;
        }

        public void Show()
        {
            _emotionMenu.SetActive(true);
            _shadow.SetActive(true);
            // Starts the menu 20 units below its rest position so the BackInOut tween slides it up
            // to zero.
            _emotionMenu.transform.localPosition = new Vector3(0, -20, 0);
            
            Go.to(_emotionMenu.transform, 0.8f, new GoTweenConfig()
                .localPosition(Vector3.zero, false)
                .setEaseType(GoEaseType.BackInOut));

            // The chain plays the tweens one after another, so each button reaches its own slot in
            // turn; with 4 buttons, three 0.15 second tweens take 0.45 seconds in total.
            var goTween = new GoTweenChain();
            for (var i = 1; i < _buttons.Length; ++i)
            {
                var originPosition = GetOriginPosition(i, i);
                var goTweenConfig = new GoTweenConfig()
                    .localPosition(originPosition, false)
                    .setEaseType(GoEaseType.ExpoOut);
                goTween.append(new GoTween(_buttons[i].transform, 0.15f, goTweenConfig));
            }
            goTween.play();
            
            ShowWindow = true;
        }

        public void SetMenuVisibility(bool visible)
        {
            _buttonsMenu.gameObject.SetActive(visible);
        }

        private void DisableEmotesButtonClick()
        {
            DisableEmotion?.Invoke();
        }

        private void EmotionMenuButtonClick()
        {
            ShowEmotionMenu?.Invoke();
        }

        /// <summary>
        /// Hides the menu before the give-up request. On success, it reports "BOT" for PvpAi
        /// battles and "PLAYER" otherwise, then finishes the battle as a loss. On failure, it only
        /// logs the reason.
        /// </summary>
        private void CapitulationButtonClick()
        {
            Hide();
            NetworkManager.Instance.BattleManager.GiveUp(success =>
            {
                _sendStatisticEventSignal.Dispatch(StatisticsEventType.PvpSurrender, new[]
                {
                    App.Instance.BattleSettings.BattleType == Domain.BattleType.PvpAi ? "BOT" : "PLAYER"
                });
                BattleGame.Instance.FinishPvpBattle(false);
            }, fail =>
            {
                LogService.Error(this, LogType.PvP, "PvpGiveUpFail Reason: {0}", fail.Reason);
            });
        }
        
        private void ShowTextEmotion(SideEmotionContainer sideContainer, string textKey, bool isCustom)
        {
            sideContainer.TextEmotionBubble.ShowText(textKey, isCustom);
        }

        /// <summary>
        /// Returns the stored position of slot originPositionIndex but keeps the current z of
        /// button buttonIndex, so the tweens move only in x and y.
        /// </summary>
        private Vector3 GetOriginPosition(int buttonIndex, int originPositionIndex)
        {
            var origin = _buttons[buttonIndex].transform.localPosition;
            var end = _originalLocalPosition[originPositionIndex];
            end.z = origin.z;
            return end;
        }

        private void ShowSpriteEmotion(SideEmotionContainer sideContainer, EmotionMessage emotion)
        {
            sideContainer.SpriteEmotion.SetActive(true);
            if (sideContainer.EmotionAnimator != null)
            {
                sideContainer.EmotionAnimator.Play(emotion.SpriteName);
            }
        }

        /// <summary>
        /// IndexOf returns -1 for an unknown button, which gives 0 after adding one, so the first
        /// list button sends emotion 1. Nothing is dispatched or sent when no handler is
        /// subscribed.
        /// </summary>
        private void OnEmotionClick(tk2dUIItem button)
        {
            var i = _emotionButtons.IndexOf(button) + 1;
            if (i < 0)
                return;

            if (OnEmotionSend == null)
                return;

            _sendStatisticEventSignal.Dispatch(StatisticsEventType.PvpEmotion, new object[]
            {
                i
            });
            OnEmotionSend(i);
        }

        private void AddContainer(SideEmotionContainer sideContainer)
        {
            sideContainer.Container.SetActive(false);
        }

        /// <summary>
        /// Places the container above the champion by the champion view's height, with z reduced by
        /// 2 relative to the champion.
        /// </summary>
        private void InitContainer(IBattleField battleField, BattleFieldSide side, SideEmotionContainer sideContainer)
        {
            _model.SideEmotionContainers.Add(side, sideContainer);
            var champion = battleField.GetSideModel(side).Champion;
            var pos = champion.Transform.position;
            pos.y += champion.View.Height;
            pos.z -= 2f;

            sideContainer.Container.transform.position = pos;
        }

        [UsedImplicitly]
        private void Awake()
        {
            var injectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            _sendStatisticEventSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();
        }

        [UsedImplicitly]
        private void Update()
        {
            HideContainer(_leftSideContainer);
            HideContainer(_rightSideContainer);

            if (Input.GetKeyDown(KeyCode.A))
                Show();
        }
        
        /// <summary>
        /// Uses realtimeSinceStartup, so the timeout ignores time scaling. For example, a container
        /// shown at 10.0 is hidden on the first frame after 12.4, along with its bubble and sprite.
        /// </summary>
        private void HideContainer(SideEmotionContainer container)
        {
            if (container.Container.activeSelf && Time.realtimeSinceStartup > container.TimeActivation + 2.4f)
            {
                container.Container.SetActive(false);
                container.TextEmotionBubble.gameObject.SetActive(false);
                container.SpriteEmotion.SetActive(false);
            }
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            if (OnDestroyEvent != null)
                OnDestroyEvent();
            
            Dispose();
        }
    }
}
