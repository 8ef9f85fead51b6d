/*
 * Explains the opening of a PvP battle frame by frame, then starts the battle. Run shows the NPC,
 * raises both champions with their PvP stats visible, and listens to dialogue frame changes. Frame
 * 1 hides the stats and raises the second unit on the left side. Frame 2 raises the timer and
 * shows it in tutorial mode with 10 seconds. Frame 3 stops the timer routine, hides the timer,
 * detaches the handler, starts the tutorial PvP battle and raises completion. Any other frame
 * index is ignored.
 */
using System;
using System.Collections;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using JetBrains.Annotations;
using UnityEngine;
using DialoguePlayer = Minonix.Client.Dialogues.DialoguePlayer;

namespace Assets.Scripts.Tutorials.PvpTutorial
{
    public class PvpBattleStep : BaseTutorialStep
    {
        [UsedImplicitly] [Inject] public IApp App { get; set; }

        [SerializeField] private BattleGame _battleGame;
        [SerializeField] private BattleField _battleField;
        [SerializeField] private PvpTimer _timer;
        [SerializeField] private float _windowShift;

        private IUnitController _userUnit;
        private IUnitController _opponentUnit;
        private Coroutine _showTimerRoutine;

        public override void Run(Action action = null)
        {
            TutorialBackground.Collider.enabled = true;

            // Window shift is _windowShift minus App.BattleShift.y; for example, a BattleShift.y
            // of 2 and a _windowShift of 1 give -1.
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Middle, 0 - App.BattleShift.y + _windowShift, false);
            DialoguePlayer.ShowNpc(true);

            _userUnit = _battleField.GetSideModel(BattleFieldSide.Left).Champion;
            _opponentUnit = _battleField.GetSideModel(BattleFieldSide.Right).Champion;

            // Either champion may be null; only the present ones are shown and lifted.
            if (_userUnit != null)
            {
                _userUnit.View.PlayerPvpStats.ForceShow();
                TutorialBackground.AddObjToTop(new[] {_userUnit.Transform});
            }
            if (_opponentUnit != null)
            {
                _opponentUnit.View.PlayerPvpStats.ForceShow();
                TutorialBackground.AddObjToTop(new[] {_opponentUnit.Transform});
            }
            DialoguePlayer.NextFrameButtonEnabled = true;
            DialoguePlayer.OnFrameChanged += DialoguePlayerOnFrameChanged;
            TutorialBackground.Show(0.2f);
        }

        private void DialoguePlayerOnFrameChanged(int i)
        {
            if (i == 1)
            {
                TutorialBackground.Hide(0.1f, false);
                OnPrepareForShowUnit();
            }
            else if (i == 2)
            {
                TutorialBackground.Hide(0.1f, false);
                // The routine is kept so that frame 3 can stop it if the player skips ahead during
                // its 0.3s wait.
                _showTimerRoutine = StartCoroutine(ShowTimer());
            }
            else if (i == 3)
            {
                // The stop happens before the timer is reset, so the routine cannot set tutorial
                // mode again afterwards.
                if (_showTimerRoutine != null)
                {
                    StopCoroutine(_showTimerRoutine);
                    _showTimerRoutine = null;
                }
                _timer.IsTutorial = false;
                _timer.Hide();
                TutorialBackground.Collider.enabled = false;
                DialoguePlayer.NextFrameButtonEnabled = false;
                DialoguePlayer.OnFrameChanged -= DialoguePlayerOnFrameChanged;
                DialoguePlayer.HideNpc(true);

                // The battle starts only after the timer leaves tutorial mode and the handler is
                // detached.
                _battleGame.StartTutorialPvpBattle();
                TutorialBackground.Hide(0.1f, true);

                RaiseCompletedEvent();
            }
        }

        private IEnumerator ShowTimer()
        {
            TutorialBackground.AddObjToTop(new[] {_timer.transform});
            TutorialBackground.Show(0.3f);
            yield return new WaitForSeconds(0.3f);

            // The timer is set up only after the 0.3s background show has had time to finish.
            _timer.IsTutorial = true;
            _timer.SetTime(10f);
            _timer.Show(true);
        }


        private void OnPrepareForShowUnit()
        {
            if (_userUnit != null)
            {
                _userUnit.View.PlayerPvpStats.ForceHide();
            }
            if (_opponentUnit != null)
            {
                _opponentUnit.View.PlayerPvpStats.ForceHide();
            }
            // Units[1] is the second unit on the left side, so that side needs at least two units
            // here.
            TutorialBackground.AddObjToTop(new[] {_battleField.GetSideModel(BattleFieldSide.Left).Units[1].Transform});
            TutorialBackground.Show(0.3f);
        }
    }
}
