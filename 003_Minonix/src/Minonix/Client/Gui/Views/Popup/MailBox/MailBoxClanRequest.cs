/*
 * Mailbox row for a clan join request, showing the requester's name, level and PvP score with
 * accept and refuse buttons. A press records the choice in IsAccept, detaches both buttons and
 * reports CurrentIndex through OnClickItem. The caller then answers with OnActionComplete, which
 * hides the buttons on success or reattaches them on failure so the user can choose again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.MailBox {
    public class MailBoxClanRequest : BaseMailBoxItem {

        [SerializeField]
        private Text _level;

        [SerializeField]
        private Text _name;

        [SerializeField]
        private Text _rank;

        [SerializeField]
        private tk2dUIItem _refuseBtn;

        [SerializeField]
        private tk2dUIItem _acceptBtn;

        [SerializeField]
        private Transform _transform;

        public bool IsAccept { get; set; }

        public Transform Transform {
            get { return _transform; }
        }

        public override void Initialize(MailBoxVo valueObject) {
            IsSended = true;

            base.Initialize(valueObject);

            _refuseBtn.gameObject.SetActive(true);
            _acceptBtn.gameObject.SetActive(true);
            // Handlers are always detached first and reattached only while active, so a reused row
            // never holds them twice and an inactive row gets them from OnEnable.
            _refuseBtn.OnClick -= OnRefuseHandler;
            _acceptBtn.OnClick -= OnAcceptHandler;
            if (isActiveAndEnabled) {
                _refuseBtn.OnClick += OnRefuseHandler;
                _acceptBtn.OnClick += OnAcceptHandler;
            }

            // A null or empty name falls back to the app's default name.
            _name.text = string.IsNullOrEmpty(valueObject.Name) ? Minonix.Client.Core.App.Instance.DefaultName : valueObject.Name;
            _level.text = valueObject.Level.ToString();
            _rank.text = valueObject.PvpScore.ToString();
        }

        public void OnActionComplete(bool isSuccess) {
            if (isSuccess) {
                _refuseBtn.gameObject.SetActive(false);
                _acceptBtn.gameObject.SetActive(false);
            }
            else {
                _refuseBtn.OnClick += OnRefuseHandler;
                _acceptBtn.OnClick += OnAcceptHandler;
            }
        }

        private void OnEnable() {
            _refuseBtn.OnClick += OnRefuseHandler;
            _acceptBtn.OnClick += OnAcceptHandler;
        }

        private void OnDisable() {
            _refuseBtn.OnClick -= OnRefuseHandler;
            _acceptBtn.OnClick -= OnAcceptHandler;
        }

        /// <summary>
        /// Both buttons are detached, so only one choice is reported until OnActionComplete or a
        /// new Initialize.
        /// </summary>
        private void OnRefuseHandler() {
            IsAccept = false;

            _refuseBtn.OnClick -= OnRefuseHandler;
            _acceptBtn.OnClick -= OnAcceptHandler;

            if (OnClickItem != null) {
                OnClickItem.Dispatch(CurrentIndex);
            }
        }

        private void OnAcceptHandler() {
            IsAccept = true;

            _refuseBtn.OnClick -= OnRefuseHandler;
            _acceptBtn.OnClick -= OnAcceptHandler;

            if (OnClickItem != null) { 
                OnClickItem.Dispatch(CurrentIndex);
            }
        }
    }
}
