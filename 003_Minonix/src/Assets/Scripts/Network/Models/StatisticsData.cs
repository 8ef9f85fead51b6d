/*
 * Internal model type whose only constructor requires a base Uri argument.
 */
using System;

namespace Assets.Scripts.Network.Models {
	internal class StatisticsData {
		public StatisticsData(Uri baseUrl) {
		}
	}
}
