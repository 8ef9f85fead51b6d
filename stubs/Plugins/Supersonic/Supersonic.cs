// Stand-in for the Supersonic ads SDK, written from the program's calls: no ads to show, so no
// rewarded video is ever available and its events are never raised.
using System;
using UnityEngine;

public class SupersonicError
{
	public string getDescription() { return "No ads available"; }
}

public class SupersonicPlacement
{
	public string getPlacementName() { return string.Empty; }
}

public class SupersonicEvents : MonoBehaviour
{
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<SupersonicError> onRewardedVideoShowFailEvent;
	public static event Action onVideoStartEvent;
	public static event Action onVideoEndEvent;
}

namespace Supersonic
{
	public static class Agent
	{
		public static void start() { }
		public static void initRewardedVideo(string appKey, string userId) { }
		public static bool isRewardedVideoAvailable() { return false; }
		public static void showRewardedVideo() { }
	}
}
