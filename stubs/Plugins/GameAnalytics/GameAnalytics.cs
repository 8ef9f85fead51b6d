// Stand-in for the GameAnalytics SDK, written from the program's calls: its settings hold the build
// names the program writes; events are taken and nothing is recorded.
namespace GameAnalyticsSDK
{
	/// <summary>Same values as the program's error levels, which it casts to this.</summary>
	public enum GAErrorSeverity
	{
		Undefined = 0,
		Debug = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Critical = 5
	}

	public class GameAnalyticsSettings
	{
		public string[] Build = new string[1];
	}

	public static class GameAnalytics
	{
		public static GameAnalyticsSettings SettingsGA { get; } = new GameAnalyticsSettings();

		public static void Initialize() { }
		public static void NewDesignEvent(string eventName) { }
		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) { }
		public static void NewErrorEvent(GAErrorSeverity severity, string message) { }
	}
}
