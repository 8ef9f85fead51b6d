using System;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets
{
    /// <summary>
    /// Turns the Android back key (Escape) into OnAndroidBackClick for whichever screen or popup is
    /// listening.
    /// </summary>
    public class EventController : MonoBehaviour
    {
        public static event Action<bool> OnAndroidBackClick;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                var handler = OnAndroidBackClick;
                if (handler != null) handler(true);
            }
        }
    }
}
