/*
 * Chest reward step. When a current chest exists, it puts the chest view into its tutorial state
 * at the highlight depth and waits for the player to open it. Without one, it records ChestReward
 * at once and goes straight to the daily reward popup. Both paths end in BackgroundOnClick, which
 * sets a day-one daily reward, requests DailyRewardPopup and waits for it to be added. Completed
 * is raised only when that popup finishes hiding. Each handler unhooks itself, so each stage fires
 * once per run.
 */
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ChestReward;
using Minonix.Client.Gui.Views.DailyReward;
using System;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session5
{
    public class ChestRewardStep : BaseTutorialStep
    {
        [SerializeField]
        private ChestView _chestView;

        [SerializeField]
        private string _dialogueId;

        private const string DialoguePath = "Dialogues/";

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ITutorialProxy TutorialProxy { get; set; }

        private DailyRewardPopupView _dailyRewardPopupView;

        public override void Run(Action action = null)
        {
            TutorialBackground.Collider.enabled = true;
            var dialogue = Resources.Load<Dialogue>(DialoguePath + _dialogueId);
            DialoguePlayer.Play(dialogue, false, true);
            DialoguePlayer.BackgroundEnabled = false;
            DialoguePlayer.NextFrameButtonEnabled = false;

            // Chest path order: chest click, then the result finishes showing, then a background
            // click opens the daily popup.
            if (App.UserInfo.CurrentChest != null)
            {
                _chestView.InitTutorialState();
                _chestView.ChestResult.OnCompleteShowAction += OnCompleteShowAction;
                _chestView.ChestBtn.OnClick += OnClickHandler;

                // Keeps x and y and sets z to BackContentIndex, the depth Show gives the first
                // AddObjToTop item (-16 by default).
                _chestView.transform.position = new Vector3(_chestView.transform.position.x, _chestView.transform.position.y, TutorialBackground.BackContentIndex);
                TutorialBackground.Show(0.3f, null);
            }
            else
            {
                TutorialProxy.UpdateTutorial(TutorialGroup.ChestReward);
                TutorialBackground.Hide(0.1f, true, null);
                TutorialBackground.Collider.enabled = false;
                DialoguePlayer.FinishDialogue();
                // As after the chest, Completed is raised once the daily popup hides.
                BackgroundOnClick();
            }
        }

        private void OnClickHandler()
        {
            // Records ChestReward on the click itself, before the result display has finished.
            _chestView.ChestBtn.OnClick -= OnClickHandler;
            DialoguePlayer.FinishDialogue();
            TutorialProxy.UpdateTutorial(TutorialGroup.ChestReward);
            TutorialBackground.Hide(0.1f, true, null);
        }

        private void OnCompleteShowAction()
        {
            _chestView.ChestResult.OnCompleteShowAction -= OnCompleteShowAction;
            // Disables the background collider before hooking the chest view's background click.
            TutorialBackground.Collider.enabled = false;
            _chestView.BlockScreen.Background.OnClick += BackgroundOnClick;
        }

        private void BackgroundOnClick()
        {
            // On the no-chest path nothing was hooked here yet, so this unhook has nothing to
            // remove.
            _chestView.BlockScreen.Background.OnClick -= BackgroundOnClick;

            // Overwrites any existing daily reward state with day 1 before the popup opens.
            App.UserInfo.UserDailyReward = new UserDailyReward { CurrentDay = 1 };
            // Hooked before SetView so that an add raised during SetView is still seen.
            ViewManager.OnAddView += AddViewHandler;
            ViewManager.SetView("DailyRewardPopup");
        }

        private void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
        {
            // Other views added in the meantime are ignored and leave the hook in place.
            if (viewName == "DailyRewardPopup")
            {
                ViewManager.OnAddView -= AddViewHandler;
                _dailyRewardPopupView = (DailyRewardPopupView)ViewManager.GetView("DailyRewardPopup");
                _dailyRewardPopupView.OnHideViewComplete += OnHideViewCompleteHandler;
            }
        }

        private void OnHideViewCompleteHandler(Minonix.Client.Gui.Services.AbstractView view)
        {
            _dailyRewardPopupView.OnHideViewComplete -= OnHideViewCompleteHandler;
            RaiseCompletedEvent(false);
        }
    }
}
