/*
 * Mailbox badge that shows the message count, or "!" when SetNew is called, and hides itself when
 * the count is zero or less. It reads the count from MailBoxMessagesPublisher in Awake and again
 * each time Notificate is called.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Notifications.NewsNotification
{
    public class MailBoxMessagesSubscriber : AbstractSubscriber
    {
        [SerializeField, UsedImplicitly]
        private Text _countText;

        private Text CountText
        {
            get
            {
                // If no label is assigned in the inspector, it uses the first Text under the first
                // child Canvas, inactive ones included. This means a Canvas is expected somewhere
                // beneath the badge.
                if (_countText == null)
                {
                    Canvas canvas = gameObject.GetComponentInChildren<Canvas>(true);
                    _countText = canvas.GetComponentInChildren<Text>(true);
                }
                return _countText;
            }
        }

        public override void Notificate()
        {
            int count = MailBoxMessagesPublisher.Instance.GetCount();
            SetData(count);
        }

        internal void SetData(int count)
        {
            // A count of zero or less deactivates the whole badge object, not just its text.
            if (count > 0)
            {
                gameObject.SetActive(true);
                SetText(count.ToString());
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        internal void SetNew()
        {
            gameObject.SetActive(true);
            SetText("!");
        }

        #region Unity

        private void Awake()
        {
            // Sets the starting state when the object wakes, before any notification arrives.
            int count = MailBoxMessagesPublisher.Instance.GetCount();
            SetData(count);
        }

        #endregion

        #region Private methods

        private void SetText(string text)
        {
            // If no label can be found, the visibility change still happens and the text is simply
            // left alone.
            if (CountText == null)
            {
                return;
            }

            CountText.text = text;
        }

        #endregion
    }
}
