/*
 * Shows either a dot bar of wins toward a chest or, when a chest cannot be taken, a countdown.
 * Update redraws the countdown every frame while _isTimer is set. When the countdown runs out it
 * switches back to an empty progress bar.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.ProgressBar.Dotes;
using JetBrains.Annotations;
using Scripts.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Pvp
{
    public class PvpScreenProgressBar : View
    {
        [SerializeField, UsedImplicitly]
        private DotesProgressBar _dotesProgressBar;
        [SerializeField, UsedImplicitly]
        private GameObject _progressBarContent;
        [SerializeField, UsedImplicitly]
        private GameObject _timerContent;
        [SerializeField, UsedImplicitly]
        private Text _timer;

        /// <summary>
        /// True only while the countdown is showing; set by Init and cleared by Update.
        /// </summary>
        private bool _isTimer;

        [UsedImplicitly, Inject]
        public IApp App { get; set; }
        [UsedImplicitly, Inject]
        public ISettings Settings { get; set; }

        /// <summary>
        /// withAnim is passed only to the progress bar path; the timer path ignores it.
        /// </summary>
        public void Init(bool withAnim = false)
        {
            if (App.PvpInfo.CanGetChest)
            {
                InitProgressBar(App.PvpInfo.WinsForChest, withAnim);
            }
            else
            {
                _progressBarContent.SetActive(false);
                _timerContent.SetActive(true);
                _isTimer = true;
            }
        }

        internal void InitProgressBar(int winsForChest, bool withAnim = false)
        {
            _timerContent.SetActive(false);
            _progressBarContent.SetActive(true);
            _dotesProgressBar.SetProgress(winsForChest, withAnim);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (_isTimer)
            {
                var date = App.CurrentTime;
                var startDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                // The remaining span runs to the next midnight after App.CurrentTime; for example,
                // 22:30:00 leaves 1h30m. Negative spans are clamped to zero.
                var passedTime = date.Hour >= 0 ? startDate.AddDays(1) - date : startDate - date;
                if (passedTime < new TimeSpan(0))
                {
                    passedTime = new TimeSpan(0);
                }

                // Each branch shows the two largest units: 1h30m shows "1h : 30m", and 30s
                // (TotalMinutes 0.5) shows "30s".
                if (passedTime.TotalDays > 1)
                {
                    _timer.text = string.Format("{0}d : {1}h", passedTime.Days, passedTime.Hours);
                }
                else if (passedTime.TotalHours > 1)
                {
                    _timer.text = string.Format("{0}h : {1}m", passedTime.Hours, passedTime.Minutes);
                }
                else if (passedTime.TotalMinutes > 1)
                {
                    _timer.text = string.Format("{0}m : {1}s", passedTime.Minutes, passedTime.Seconds);
                }
                else if (passedTime.Seconds > 0)
                {
                    _timer.text = string.Format("{0}s", passedTime.Seconds);
                }
                else
                {
                    // Once whole seconds reach zero, the timer stops and the bar is shown with 0
                    // wins, without rechecking CanGetChest.
                    _isTimer = false;
                    InitProgressBar(0);
                }
            }
        }
    }
}
