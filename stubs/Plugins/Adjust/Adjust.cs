// Stand-in for the Adjust attribution SDK, written from the program's calls: it is started and
// takes events, and records nothing.
namespace com.adjust.sdk
{
	/// <summary>Sandbox is value zero and so the default; Production is for release builds.</summary>
	public enum AdjustEnvironment
	{
		Sandbox,
		Production
	}

	public class AdjustConfig
	{
		public AdjustConfig(string appToken, AdjustEnvironment environment)
		{
			AppToken = appToken;
			Environment = environment;
		}

		public string AppToken { get; private set; }
		public AdjustEnvironment Environment { get; private set; }
	}

	public class AdjustEvent
	{
		public AdjustEvent(string eventToken)
		{
			EventToken = eventToken;
		}

		public string EventToken { get; private set; }
	}

	public static class Adjust
	{
		public static void start(AdjustConfig adjustConfig) { }
		public static void trackEvent(AdjustEvent adjustEvent) { }
	}
}
