/*
 * Base class for scene components. The type chosen in the inspector decides which publisher
 * notifications it responds to.
 */
using UnityEngine;

namespace Minonix.Client.Notifications.NewsNotification
{
    public abstract class AbstractSubscriber : MonoBehaviour
    {
        [SerializeField]
        internal SubscriberType SubscriberType;

        public abstract void Notificate();
    }
}
