/*
 * Abstract base for a content panel on the battle-end popup. Subclasses fill the panel from a
 * BattleReward, show it in two waves and call the protected handlers. Those handlers dispatch
 * through the signals, so the owner must assign the signal instances beforehand. Continue reports
 * this panel's serialized content type.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup {
    public abstract class BattleEndContent : MonoBehaviour
    {
        [SerializeField]
        private BattleEndContentType _battleEndContentType;

        protected bool IsDestroyed;

        public Signal<BattleEndContentType> OnContinueClick { get; set; }
        public Signal OnTryAgainClick { get; set; }
        public Signal OnRevengeClick { get; set; }

        public abstract void Init(BattleReward value, params object[] list);
        public abstract void Show();
        public abstract void ShowSecondWave();

        protected virtual void OnContinueButtonClick()
        {
            OnContinueClick.Dispatch(_battleEndContentType);
        }

        protected virtual void OnTryAgainButtonClick()
        {
            OnTryAgainClick.Dispatch();
        }

        protected virtual void OnRevengeButtonClick()
        {
            OnRevengeClick.Dispatch();
        }

        /// <summary>
        /// Sets IsDestroyed before calling Destroy; the object itself lasts until the end of the
        /// frame, so subclasses can check the flag in the meantime.
        /// </summary>
        public virtual void Hide()
        {
            IsDestroyed = true;
            Destroy(gameObject);
        }
    }
}
