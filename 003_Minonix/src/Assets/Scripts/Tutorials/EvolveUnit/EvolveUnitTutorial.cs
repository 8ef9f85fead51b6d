/*
 * Tutorial that starts only if the user info allows the evolve tutorial. While it runs, the map
 * camera cannot move and a configured list of tk2d UI items is disabled; both are restored on
 * completion.
 */
namespace Assets.Scripts.Tutorials.EvolveUnit
{
    using Minonix.Client.Map;
    using UnityEngine;

    public class EvolveUnitTutorial : BaseTutorial
    {
        [SerializeField]
        private OrthoCameraController _mapCameraController;

        [SerializeField]
        private tk2dUIItem[] _disableUiItems;

        [Inject]
        public Minonix.Client.Core.IApp App { get; set; }

        public override void Run(System.Action action = null)
        {
            // When the flag is false the call is ignored, so neither OnStart nor any step runs.
            if (this.App.UserInfo.IsCanStartEvolveTutorial)
            {
                base.Run(action);
            }
        }

        protected override void OnStart(System.Action action = null)
        {
            // The camera controller is optional; a null reference is skipped here and again on
            // completion.
            if (this._mapCameraController != null)
            {
                this._mapCameraController.IsLockedMove = true;
            }

            foreach (var item in this._disableUiItems)
            {
                item.enabled = false;
            }
        }

        protected override void OnComplete()
        {
            base.OnComplete();
            if (this._mapCameraController != null)
            {
                this._mapCameraController.IsLockedMove = false;
            }

            foreach (var item in this._disableUiItems)
            {
                item.enabled = true;
            }
        }
    }
}
