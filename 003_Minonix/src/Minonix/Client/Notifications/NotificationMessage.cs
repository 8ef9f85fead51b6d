/*
 * Base class for notification messages; its constructor fills shared fields with defaults: the app
 * product name as title, an "app_icon" icon, opaque black color and no repeat. Subclasses pass
 * their Id through the constructor and may set Message, sound and user info. DelayTime has a
 * public setter because the manager writes it before scheduling.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Minonix.Client.Notifications
{
    public abstract class NotificationMessage : INotificationMessage
    {
        protected NotificationMessage(int id)
        {
            Id = id;
            Title = Application.productName;
            IconName = "app_icon";
            Color = new Color32(0, 0, 0, 255);
            RepeatInterval = RepeatInterval.None;
        }

        public int Id { get; protected set; }
        public string Title { get; protected set; }
        public virtual string Message { get; protected set; }
        public string SoundName { get; protected set; }
        public string IconName { get; protected set; }
        public Color32 Color { get; protected set; }
        public TimeSpan DelayTime { get; set; }
        public RepeatInterval RepeatInterval { get; protected set; }
        public Dictionary<string, int> UserInfo { get; protected set; }

        /// <summary>
        /// Empty hook that NotificationManager calls on the shared instance before each send.
        /// </summary>
        public virtual void Clear()
        {
        }

        /// <summary>
        /// Builds the log text, for example "id:3 title:Game message:Hi delay:3900". The repeat
        /// interval is appended only when it is not None.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("id:").Append(Id);
            sb.Append(" title:").Append(Title);
            sb.Append(" message:").Append(Message);
            sb.Append(" delay:").Append(DelayTime.TotalSeconds);
            if (RepeatInterval != RepeatInterval.None)
            {
                sb.Append(" repeatInterval:").Append(RepeatInterval);
            }

            return sb.ToString();
        }
    }
}
