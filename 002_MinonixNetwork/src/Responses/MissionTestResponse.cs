/*
 * Carries mission waves, a user wave, a stones configuration string, a tutorial flag, three URL
 * strings and an area id under the TestMission code.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class MissionTestResponse : ResponseBase
	{
		public List<BattleWave> MissionWaves { get; set; }
		/// <summary>
		/// The user's side is a single BattleWave, while the mission side is a list of them.
		/// </summary>
		public BattleWave User { get; set; }
		public string StonesConfiguration { get; set; }
		public bool IsTutorialMode { get; set; }

		public string AssetsUrl { get; set; }
		public string LocalizationUrl { get; set; }
		public string UiLocalizationUrl { get; set; }

		public string AreaId { get; set; }

		public override int Event
		{
			get
			{
				return Events.TestMission;
			}
		}
	}
}
