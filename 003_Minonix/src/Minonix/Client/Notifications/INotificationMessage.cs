/*
 * Defines a notification message's content, delay, color and repeat interval, plus the
 * RepeatInterval enum it uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Minonix.Client.Notifications
{
    /// <summary>
    /// Each member is a distinct single bit, from 1 &lt;&lt; 0 through 1 &lt;&lt; 11, so None is 1
    /// rather than zero.
    /// </summary>
    public enum RepeatInterval
    {
        None = 1 << 0,
        Era = 1 << 1,
        Year = 1 << 2,
        Month = 1 << 3,
        Day = 1 << 4,
        Hour = 1 << 5,
        Minute = 1 << 6,
        Second = 1 << 7,
        Week = 1 << 8,
        Weekday = 1 << 9,
        WeekdayOrdinal = 1 << 10,
        Quarter = 1 << 11
    }

    public interface INotificationMessage
    {
        int Id { get; }
        string Title { get; }
        string Message { get; }
        string SoundName { get; }
        string IconName { get; }
        Color32 Color { get; }
        /// <summary>
        /// DelayTime is the only settable member of the message.
        /// </summary>
        TimeSpan DelayTime { get; set; }
        RepeatInterval RepeatInterval { get; }
        Dictionary<string, int> UserInfo { get; }

        void Clear();
    }
}
