/*
 * Waits for the battle to end and raises completion with the won flag. The handler is removed when
 * it fires, and again when the object is destroyed, so a step that is destroyed before the battle
 * ends stops listening.
 */
using System;
using Minonix.Client.Battle;

namespace Assets.Scripts.Tutorials.Session1.Battle.Steps
{
    internal class WaitForWinStep : BaseTutorialStep
    {
        public override void Run(Action action = null)
        {
            BattleGame.Instance.OnBattleEnd += BattleEndHandler;
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removing an already removed handler has no effect, so this is harmless after
            // BattleEndHandler has run.
            BattleGame.Instance.OnBattleEnd -= BattleEndHandler;
        }

        private void BattleEndHandler(bool won)
        {
            BattleGame.Instance.OnBattleEnd -= BattleEndHandler;
            RaiseCompletedEvent(won);
        }
    }
}
