/*
 * A generic MonoBehaviour that passes click data of type T to whatever handlers are subscribed to
 * OnClickItem.
 */
using System;
using UnityEngine;

namespace PooledList
{
    public class PooledItem<T> : MonoBehaviour 
    {

        [field: HideInInspector]
        public event Action<T> OnClickItem;
        
        public void SendClickData(T data)
        {
            // With no subscribers the event is null, so the call is skipped.
            if (OnClickItem != null)
            {
                OnClickItem(data);
            }
        }

    }
}
