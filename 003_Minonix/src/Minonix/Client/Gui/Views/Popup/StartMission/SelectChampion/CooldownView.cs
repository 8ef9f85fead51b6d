using System;
using Minonix.Client.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.StartMission.SelectChampion
{
    /// <summary>
    /// Counts a champion's mission cooldown down on screen; when it runs out the view hides and
    /// Unlocked is raised. A zero cooldown hides it at once without the event.
    /// </summary>
    public class CooldownView : MonoBehaviour
    {
        [SerializeField]
        private Text _timer;

        private DateTime _endTime;

        public event Action Unlocked;

        public void Init(TimeSpan cooldown)
        {
            _endTime = App.Instance.CurrentTime + cooldown;
            gameObject.SetActive(cooldown > TimeSpan.Zero);
        }

        private void Update()
        {
            var left = _endTime - App.Instance.CurrentTime;
            if (left <= TimeSpan.Zero)
            {
                gameObject.SetActive(false);
                if (Unlocked != null) Unlocked();
                return;
            }
            _timer.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
    }
}
