/*
 * Shows a title in a Unity UI Text and dispatches a parameterless signal each time the component
 * is enabled, so listeners can react whenever the view is activated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views {
	public class TitleView : global::Scripts.Common.View {

        /// <summary>
        /// Set in the Unity inspector; SetTitle replaces its whole text.
        /// </summary>
        [SerializeField]
        private Text _title;

        internal strange.extensions.signal.impl.Signal Signal = new strange.extensions.signal.impl.Signal();

        public TitleView() { }

        protected override void OnEnable() {
            base.OnEnable();
            Signal.Dispatch();
        }

        void OnBecameVisible() {
            Debug.Log("OnBecameVisible()");
        }

        public void SetTitle(string text) {
            _title.text = text;
        }

    }
}
