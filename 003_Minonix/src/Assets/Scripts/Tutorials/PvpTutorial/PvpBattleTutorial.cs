/*
 * Runs the base battle tutorial only in Pvp or PvpAi battles, and only while the PvP tutorial
 * group is not marked complete; otherwise nothing happens and the action is not passed on.
 */
using System;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Core;
using UnityEngine;

namespace Assets.Scripts.Tutorials.PvpTutorial
{
    public class PvpBattleTutorial : BattleTutorial
    {
        [Inject] public IApp App { get; set; }

        public override void Run(Action action = null)
        {
            if (App.BattleSettings.BattleType == BattleType.Pvp || App.BattleSettings.BattleType == BattleType.PvpAi)
            {
                if (!App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial))
                {
                    base.Run(action);
                }
            }
        }
    }
}
