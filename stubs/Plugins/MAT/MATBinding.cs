// Stand-in for the MobileAppTracker (MAT) SDK, written from the program's calls: analytics record
// nothing. The enums MATAdGender and MATBannerPosition stay in the program's own MATSDK folder.
namespace MATSDK
{
	public class MATItem
	{
		public MATItem(string name) { this.name = name; }

		public string name;
		public int quantity;
		public double unitPrice;
		public double revenue;
		public string attribute1;
	}

	public class MATEvent
	{
		public MATEvent(string name) { this.name = name; }
		public MATEvent(int id) { this.id = id; }

		public int id;

		public string name;
		public MATItem[] eventItems;
	}

	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey) { }
		public static void SetPackageName(string packageName) { }
		public static void SetDebugMode(bool debug) { }
		public static void AutomateIapEventMeasurement(bool automate) { }
		public static void MeasureSession() { }
		public static void MeasureEvent(MATEvent tuneEvent) { }
		public static void SetUserName(string userName) { }
		public static void SetAndroidId(string androidId) { }
		public static void SetDeviceId(string deviceId) { }
		public static void SetGoogleAdvertisingId(string adId, bool isLATEnabled) { }
	}

	/// <summary>The Android bridge; there is none off Android.</summary>
	public class MATAndroid
	{
		public static MATAndroid Instance { get { return null; } }

		public void MeasureSession() { }
	}
}
