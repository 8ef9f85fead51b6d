/*
 * Client-side chest built from a UserChest. It stamps the current app time as StartTime and stores
 * the opening duration in whole seconds.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Screens.Models;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models
{
    public class HeroesChest
    {
        private const int TimeSynchroneCrutch = 2;

        public HeroesChest(UserChest chest, bool dailyChest = false)
		{
            Id = chest.Id;
			Identifier = chest.Identifier;
            // The server duration is truncated to whole seconds and then padded by the constant,
            // so 59.8 seconds becomes 61.
            TimeToOpen = (int)chest.TimeToOpen.TotalSeconds + TimeSynchroneCrutch;
			DailyChest = dailyChest;
            StartTime = App.Instance.CurrentTime;
		}

        public DateTime StartTime { get; set; }
		public bool Showed { get; set; }
		public bool DailyChest { get; set; }

		public bool IsTest { get; set; }
		public BattleReward RewardForTest { get; set; }

        public int Id { get; private set; }	

        public String Identifier { get; private set; }

        public int TimeToOpen { get; private set; }
    }
}
