/*
 * Adds the seconds played in this session to the stored total and saves it as the tutorial game
 * time in the rate-us state, creating that state when none exists.
 */
using System;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using UnityEngine;

namespace Minonix.Client.Common.Controllers
{
    internal class CalculateTutorialGametimeCommand : strange.extensions.command.impl.Command
    {
	    public CalculateTutorialGametimeCommand()
	    {
	    }

	    [Inject]
        public IApp App { get; set; }

        public override void Execute()
		{
			// Time.time counts seconds since startup, and the cast drops fractions, so 125.7 adds
			// 125 seconds.
			TimeSpan timeWasteSpent = App.UserInfo.TimeSpentInGame + new TimeSpan(0, 0, (int)Time.time);

			var userInfo = RateUsState.Get();

		    if (userInfo == null)
		    {
                userInfo = new RateUsState();
		    }
		    userInfo.TutorGametime = timeWasteSpent;
		    userInfo.Save();
		}
    }
}
