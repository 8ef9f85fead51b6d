/*
 * Immutable start and end points of a drag hint, with the Space in which both are given.
 */
using UnityEngine;

namespace Minonix.Client.Hints.Finger.Behaviors
{
	public struct DragBehaviorSettings
	{
		public readonly Vector3 StartPos;
		public readonly Vector3 EndPos;

		public readonly Space RelativeTo;

		public DragBehaviorSettings(Vector3 startPos, Vector3 endPos, Space relativeTo)
		{
			this.StartPos = startPos;
			this.EndPos = endPos;
			this.RelativeTo = relativeTo;
		}
	}
}
