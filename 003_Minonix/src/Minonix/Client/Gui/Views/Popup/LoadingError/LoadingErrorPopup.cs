/*
 * Loading error popup with a retry button and a close button; the close button is shown only while
 * App.BattleSettings is set. A click records the pressed button in _selected and closes the popup,
 * and the chosen action runs in OnHideView once hiding finishes.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Scene;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.LoadingError {
    public class LoadingErrorPopup : BasePopup {
        [SerializeField]
        private tk2dUIItem _btnItem;
        [SerializeField]
        private tk2dUIItem _btnCloseItem;

        private int _selected;

        #region Injections

        [Inject, UsedImplicitly]
        public IApp App { get; set; }

        #endregion

        protected override void OnEnable() {
            base.OnEnable();
            _btnCloseItem.gameObject.SetActive(App.BattleSettings != null);
            // -1 means no choice, so a hide not caused by either button runs nothing.
            _selected = -1;
            _btnItem.OnClick += BtnItemOnClick;
            _btnCloseItem.OnClick += BtnCloseOnClick;
        }


        private void BtnItemOnClick() {
            OnHideViewComplete += OnHideView;
            _selected = 0;
            Close();
        }
        
        private void BtnCloseOnClick() {
            OnHideViewComplete += OnHideView;
            _selected = 1;
            Close();
        }

        /// <summary>
        /// Unsubscribes itself so it runs once per click. Retry calls OnRetryAction. Close calls
        /// OnCloseAction, then loads the Auth scene when there are no battle settings and the Map
        /// scene when there are. Either callback may be null.
        /// </summary>
        private void OnHideView(AbstractView view) {
            OnHideViewComplete -= OnHideView;
            if (_selected == 0) {
                var data = (LoadingErrorVO) ValueObject;
                if (data.OnRetryAction != null) {
                    data.OnRetryAction();
                }
            }
            if (_selected == 1) {
                var data = (LoadingErrorVO)ValueObject;
                if (data.OnCloseAction != null) {
                    data.OnCloseAction();
                }
                if (App.BattleSettings == null) {
                    MonoSingleton<SceneLoader>.Instance.LoadScene("Auth");
                }
                else {
                    MonoSingleton<SceneLoader>.Instance.LoadScene("Map");
                }
            }
        }

        protected override void OnDisable() {
            base.OnDisable();

            _btnItem.OnClick -= BtnItemOnClick;
            _btnCloseItem.OnClick -= BtnCloseOnClick;
        }
    }
}
