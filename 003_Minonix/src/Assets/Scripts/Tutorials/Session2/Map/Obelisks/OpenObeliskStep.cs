/*
 * Checks that a tutorial obelisk exists and that the player can pay for it, then plays a dialogue
 * and guides the player to press the obelisk button. Either failed check shows an error popup,
 * records the obelisk tutorial group, finishes the dialogue and raises completion with false
 * before returning. On success the button is wired once the background has shown. Its click fades
 * the background and raises completion with true.
 */
using System;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using Motor.Shared.Enums;

namespace Assets.Scripts.Tutorials.Session2.Map.Obelisks
{
    using UnityEngine;

    public class OpenObeliskStep : BaseTutorialStep
    {
        [SerializeField] private tk2dUIItem _obeliskButton;
        /// <summary>
        /// Resources path of the dialogue that Run plays.
        /// </summary>
        private const string DialoguePath = "Dialogues/02_01";

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitlyAttribute]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ITutorialProxy TutorialProxy { get; set; }

        public override void Run(Action action = null)
        {
            // Null when no obelisk in App.Obelisks is flagged as the tutorial obelisk.
            var obelisk = GetTutorialObelisk();

            if (obelisk == null)
            {
                ViewManager.SetView("InfoPopup", new InfoVO
                {
                    Type = InfoPopupStatics.CustomText,
                    Title = "ERROR",
                    Description = "Obelisk is disabled or not correct ",
                });
                // Failure path: the group is recorded, the dialogue ends and completion is raised
                // with false, and Run stops before any highlight.
                TutorialProxy.UpdateTutorial(TutorialGroup.Obelisk);
                DialoguePlayer.FinishDialogue();
                RaiseCompletedEvent(false);
                return;
            }

            int currencyValue = 0;

            // Reads the wallet balance in the obelisk's currency; a currency other than coins or
            // gems throws ArgumentOutOfRangeException out of Run.
            switch (obelisk.Currency)
            {
                case Currency.Coins: currencyValue = App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins); break;
                case Currency.Gems: currencyValue = App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems); break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Example: a price of 100 with a balance of 99 fails, while a balance of exactly 100
            // passes, because only a strictly smaller value is rejected.
            if (currencyValue < obelisk.Price)
            {
                ViewManager.SetView("InfoPopup", new InfoVO
                {
                    Type = InfoPopupStatics.CustomText,
                    Title = "ERROR",
                    Description = "Obelisk currency " + obelisk.Currency + ",price " + obelisk.Price,
                });
                TutorialProxy.UpdateTutorial(TutorialGroup.Obelisk);
                DialoguePlayer.FinishDialogue();
                RaiseCompletedEvent(false);
                return;
            }
            
            TutorialBackground.Collider.enabled = true;
            var dialogue = Resources.Load<Dialogue>(DialoguePath);
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, 2f);
            DialoguePlayer.Play(dialogue);
            DialoguePlayer.NextFrameButtonEnabled = false;
            DialoguePlayer.BackgroundEnabled = false;
            
            TutorialBackground.AddArrow(_obeliskButton.transform.position);
            TutorialBackground.AddObjToTop(new[] { _obeliskButton.transform }, true);
            TutorialBackground.Show(0.3f, OnShowObeliskBtnAction);
        }

        /// <summary>
        /// Returns the first obelisk flagged as the tutorial one in App.Obelisks order; any later
        /// flagged ones are ignored.
        /// </summary>
        private Motor.Protocol.Messages.Obelisk GetTutorialObelisk()
        {
            foreach (var obelisk in App.Obelisks)
            {
                if (obelisk.IsTutorialObelisk)
                {
                    return obelisk;
                }
            }

            return null;
        }

        private void OnShowObeliskBtnAction()
        {
            _obeliskButton.enabled = true;
            _obeliskButton.OnClick += ObeliskButtonOnClick;
        }

        private void ObeliskButtonOnClick()
        {
            _obeliskButton.OnClick -= ObeliskButtonOnClick;
            // Completion waits for the 0.3 s fade to finish, through OnOpenObelisk.
            TutorialBackground.Hide(0.3f, false, OnOpenObelisk);
        }

        private void OnOpenObelisk()
        {
            RaiseCompletedEvent(true);
        }
    }
}
