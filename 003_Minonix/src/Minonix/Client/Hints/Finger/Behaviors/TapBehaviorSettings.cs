/*
 * Points a tap hint visits in turn and their Space; the array is kept by reference, not copied.
 */
using UnityEngine;

namespace Minonix.Client.Hints.Finger.Behaviors
{
	public struct TapBehaviorSettings
	{
		public readonly Vector3[] Points;
		public readonly Space RelativeTo;

		public TapBehaviorSettings(Vector3[] points, Space relativeTo)
		{
			this.Points = points;

			this.RelativeTo = relativeTo;
		}
	}
}
