/*
 * Extends the base tutorial so that a configured set of tk2d UI items is switched off when the
 * tutorial starts and switched back on when it completes.
 */
namespace Assets.Scripts.Tutorials
{
    using Minonix.Client.Battle;
    using System;
    using UnityEngine;

    public class BattleTutorial : BaseTutorial
    {
        [SerializeField]
        private tk2dUIItem[] _disableUiItems;

        protected override void OnStart(Action action = null)
        {
            base.OnStart(action);
            foreach (var item in this._disableUiItems)
            {
                item.enabled = false;
            }
        }

        protected override void OnComplete()
        {
            // Base completion runs first; the items are re-enabled after it.
            base.OnComplete();
            foreach (var item in this._disableUiItems)
            {
                item.enabled = true;
            }
        }
    }
}
