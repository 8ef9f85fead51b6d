/*
 * Battle tutorial that adds nothing to BattleTutorial; Run passes straight to the base.
 */
using System;

namespace Assets.Scripts.Tutorials.Session3.Battle
{

    public class SessionThreeBattleTutorial : BattleTutorial
    {
        public SessionThreeBattleTutorial()
        {
        }

        public override void Run(Action action = null)
        {
            base.Run(action);
        }
    }
}
