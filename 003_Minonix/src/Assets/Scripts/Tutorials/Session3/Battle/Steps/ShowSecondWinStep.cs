/*
 * Second win-screen step that pages battle rewards through NPC dialogue. After the base step runs,
 * the first reward shown by BattleResult brings the NPC back and enables its next button. Each
 * dialogue frame change then releases the next reward, counted in _frameCounter, which Run resets.
 * A spell card details popup moves the dialogue window when it is added and hides the NPC once it
 * closes. Completion records StartSecondMission unless the user info already marks it complete.
 */
using Assets.Scripts.Tutorials.New;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Views.New;

namespace Assets.Scripts.Tutorials.Session3.Battle.Steps
{
    internal class ShowSecondWinStep : ShowWinStep
    {
        private SpellCardDetailsPopup _spellCardDetailsPopup;
        private int _frameCounter;

        public override void Run(System.Action action = null)
        {
            _frameCounter = 0;
            // The background collider starts off for this step, and OnAppearViewComplete turns it
            // off again once the spell card popup has appeared.
            TutorialBackground.Collider.enabled = false;
            base.Run(action);
        }

        protected override void AddViewHandler(string viewName, Minonix.Client.Gui.Services.IValueObject vo, Minonix.Client.Gui.Services.ViewLayer layer)
        {
            base.AddViewHandler(viewName, vo, layer);
            // Each popup handler removes itself after one call, so each fires once per add of the
            // popup.
            if (viewName == "SpellCardDetailsPopup")
            {
                DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -5, true);
                _spellCardDetailsPopup = (SpellCardDetailsPopup)ViewManager.GetView("SpellCardDetailsPopup");
                _spellCardDetailsPopup.OnAppearViewComplete += OnAppearViewComplete;
                _spellCardDetailsPopup.OnHideViewComplete += OnHideViewComplete;
            }
        }

        protected override void RunStep()
        {
            base.RunStep();
            BattleResult.OnShowReward += OnShowRewardHandler;
        }

        protected override void CompleteTutorial()
        {
            // Sends the update only when the user info does not yet list StartSecondMission as
            // complete.
            if (!App.UserInfo.IsTutorialComplete(TutorialGroup.StartSecondMission))
            {
                TutorialProxy.UpdateTutorial(TutorialGroup.StartSecondMission);
            }
        }

        private void OnAppearViewComplete()
        {
            _spellCardDetailsPopup.OnAppearViewComplete -= OnAppearViewComplete;
            TutorialBackground.Collider.enabled = false;
        }

        private void OnHideViewComplete(Minonix.Client.Gui.Services.AbstractView view)
        {
            _spellCardDetailsPopup.OnHideViewComplete -= OnHideViewComplete;
            DialoguePlayer.HideNpc(true, true);
        }

        private void OnShowRewardHandler(int index)
        {
            BattleResult.OnShowReward -= OnShowRewardHandler;
            DialoguePlayer.ShowNpc(true, true);
            DialoguePlayer.NextFrameButtonEnabled = true;
            DialoguePlayer.OnFrameChanged += OnFrameChangedHandler;
        }

        private void OnFrameChangedHandler(int i)
        {
            // Trace: the first change calls ContinueShowRewards(0) and the counter becomes 1, and
            // the second calls it with 1 and the counter becomes 2. The third reaches this branch,
            // disables the next button, unhooks itself and calls the overload with no index.
            if (_frameCounter == 2)
            {
                DialoguePlayer.NextFrameButtonEnabled = false;
                DialoguePlayer.OnFrameChanged -= OnFrameChangedHandler;
                BattleResult.ContinueShowRewards();
            }
            else
            {
                BattleResult.ContinueShowRewards(_frameCounter);
                _frameCounter++;
            }
        }
    }
}
