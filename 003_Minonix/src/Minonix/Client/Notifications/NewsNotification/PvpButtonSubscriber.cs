/*
 * Shows or hides its object based on the stored PvP flag, checking again when enabled and whenever
 * it is notified.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Notifications.NewsNotification
{
    public class PvpButtonSubscriber : AbstractSubscriber
    {
        private void OnEnable()
        {
            gameObject.SetActive(PvpEnablePublisher.Instance.IsEnable());
        }

        public override void Notificate()
        {
            gameObject.SetActive(PvpEnablePublisher.Instance.IsEnable());
        }
    }
}
