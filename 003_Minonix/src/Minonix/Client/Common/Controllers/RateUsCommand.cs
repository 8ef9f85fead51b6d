/*
 * Decides whether to show the rate-us popup. After several early exits, it compares the time
 * passed since a saved start against the configured RateUsPeriods, game time first and then
 * calendar time. When the first period not yet used has passed, it shows the popup for that
 * period. The saved RateUsState keeps the last period shown and the time passed beyond it.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using JetBrains.Annotations;
using Motor.Model;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Minonix.Client.Common.Controllers
{
    public class RateUsCommand : Command
    {
        /// <summary>
        /// Static, so it outlives each command instance and allows at most one popup per run of the
        /// app.
        /// </summary>
        private static bool _showedInSession;

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }
        
        public override void Execute()
        {
            if (!App.UserInfo.BaseTutorialCompleted || App.IsTutorialMode || App.UserInfo.FeedbackReceived || _showedInSession)
            {
                return; // Tutor don't done or in tutorial or pop-up is still shown
            }
            
            if (App.Endpoints.AppUrl == null || string.IsNullOrEmpty(App.Endpoints.AppUrl.OriginalString))
            {
                return; // Invalid app url
            }
            
            if (App.UserInfo.LastBattleResult.HasValue && App.UserInfo.LastBattleResult == false)
            {
                return; // Battle ended with loss
            }

            var rateUsState = RateUsState.Get();
            
            if (rateUsState == null)
            {
                // On first use the calendar clock starts now, and this state is saved before any
                // period is checked.
                rateUsState = new RateUsState { ZeroTime = DateTime.UtcNow };
                rateUsState.Save();
            }
            
            var periods = App.Settings.RateUsPeriods;

            // Game time is checked only while no period has been shown or the last one was
            // game-time; a calendar last period goes straight to the calendar check.
            if (rateUsState.LastPeriod == null || rateUsState.LastPeriod.Type == Motor.Shared.Enums.PeriodType.Gametime)
            {
                // Game time is the stored TimeSpentInGame plus this run's whole seconds of
                // Time.time, measured from TutorGametime.
                var zeroGameTime = new TimeSpan(0, 0, (int)Time.time);
                var currentGameTime = App.UserInfo.TimeSpentInGame + zeroGameTime;
                var passedGameTime = currentGameTime - rateUsState.TutorGametime;
                var nextShift = passedGameTime - rateUsState.LastPeriodShift;
                
                for (var i = 0; i < periods.Count; i++)
                {
                    var period = periods[i];

                    if (period.Type != Motor.Shared.Enums.PeriodType.Gametime)
                    {
                        continue;
                    }

                    // Only periods longer than the last one shown count, and the loop stops at the
                    // first one. E.g. with 40 min passed and no shift, a 30 min period shows the
                    // popup and stores a 10 min shift. A 60 min period instead returns without a
                    // popup.
                    if (rateUsState.LastPeriod != null && period.Period <= rateUsState.LastPeriod.Period)
                    {
                        continue;
                    }
                    
                    if (nextShift <= period.Period)
                    {
                        return;
                    }

                    ShowPopup(rateUsState, period, passedGameTime - period.Period, i == periods.Count - 1);
                    return;
                }
            }
            
            // Reached when the game-time check was skipped or had no longer game-time period left;
            // calendar time runs from ZeroTime.
            var passedAppTime = DateTime.UtcNow - rateUsState.ZeroTime;
            var appNextShift = passedAppTime - rateUsState.LastPeriodShift;
            
            for (var i = 0; i < periods.Count; i++)
            {
                var period = periods[i];

                if (period.Type != Motor.Shared.Enums.PeriodType.Calendar)
                {
                    continue;
                }

                if (rateUsState.LastPeriod != null && period.Period <= rateUsState.LastPeriod.Period)
                {
                    continue;
                }
                
                if (appNextShift <= period.Period)
                {
                    return;
                }

                ShowPopup(rateUsState, period, passedAppTime - period.Period, i == periods.Count - 1);
                return;
            }
        }

        /// <summary>
        /// lastTry is true when the matched period is the final entry of the list.
        /// </summary>
        private void ShowPopup(RateUsState rateUsState, RateUsPeriod lastPeriod, TimeSpan shift, bool lastTry)
        {
            ViewManager.AddView("RateUsPopup", new RateUsPopupVo(lastTry));
            
            _showedInSession = true;
            rateUsState.LastPeriod = lastPeriod;
            rateUsState.LastPeriodShift = shift;
            
            rateUsState.Save();
        }
    }
}
