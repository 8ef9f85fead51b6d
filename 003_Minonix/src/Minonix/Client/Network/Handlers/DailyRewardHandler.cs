/*
 * Stores a daily reward response as the current Rewards.DailyReward. It then schedules a local
 * Android notification for one day later, with a fixed title and a localized daily-reward text.
 */
using System;
using Minonix.Client.Gui.Core;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Network.Responses;
using UnityEngine;

namespace Minonix.Client.Network.Handlers
{
    class DailyRewardHandler : BaseHandler<DailyRewardResponse>
    {
        protected override void Process(DailyRewardResponse message)
        {
            Debug.Log("DailyRewardHandler");
            // Each call replaces the stored reward object, and every response schedules another
            // notification, always under notification id 5.
            Rewards.DailyReward = new DailyReward
            {
                UserCoins = message.UserCoins,
                UserGems = message.UserGems,
                CurrentDay = message.CurrentDay,
                DailyRewardItems = message.DailyRewardItems
            };

            // Посылка пуш сообщения
            AndroidNotification.LocalNotification.SendNotification(
                notificationId:5, 
                delay: TimeSpan.FromDays(1), 
                title: "Heroes of PuzzleStone", 
                message: LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.PushDaily));
        }
    }
}
