/*
 * Works out whether a special quest can be played now and which time window to report. An
 * unfinished quest is open from now until its progress FirstEndDate. Otherwise each weekly start
 * point gives a window. A window that contains now returns true if the quest is unfinished; if it
 * is finished, that window is moved a week ahead. The earliest window still to come is reported
 * with false.
 */
using System;
using Minonix.Client.Core;
using Motor.Model;

namespace Minonix.Client.Map
{
    public static class SpecialQuestExtension
    {
        public static bool IsEnabled(this Quest specialQuest, DateTime now, out DateTime startTime, out DateTime endTime)
        {
            var missions = App.Instance.Settings.CampaignSettings.GetQuestMissions(specialQuest.Id);
            var specialQuestProgress = App.Instance.UserInfo.CampaignProgress.GetSpecialQuestProgress(specialQuest.Id);
            var isCompleted = specialQuestProgress.CurrentMission > missions.Count - 1;
		
            if (!isCompleted && now < specialQuestProgress.FirstEndDate)
            {
                startTime = now;
                endTime = specialQuestProgress.FirstEndDate;
                return true;
            }

            // startTime starts 1000 years ahead, so the first upcoming window found replaces it.
            startTime = now.AddYears(1000);
            endTime = new DateTime();

            foreach (var entry in specialQuest.SpecialParameters.StartPoints)
            {
                var dayDelta = entry.StartDay - now.DayOfWeek;
                // A window that ended earlier in the week moves to next week. Example: StartDay
                // Monday, now Friday, 2 days: -4 < -1, so 3 days ahead.
                if (dayDelta < -(entry.DurationInDays-1))
                {
                    dayDelta += 7;
                }
			
                var startDate = now.Date.AddDays(dayDelta).AddHours(entry.StartOffsetInHours);
                var endDate = startDate.AddDays(entry.DurationInDays);

                if (now > startDate && now < endDate)
                {
                    if (!isCompleted)
                    {
                        startTime = startDate;
                        endTime = endDate;
                        return true;
                    }
				
                    // A finished quest's current window does not count, so the next week's window
                    // becomes a candidate.
                    startDate = startDate.AddDays(7);
                    endDate = endDate.AddDays(7);
                }
                if (now < startDate && startTime > startDate)
                {
                    startTime = startDate;
                    endTime = endDate;
                }
            }

            return false;
        }
    }
}
