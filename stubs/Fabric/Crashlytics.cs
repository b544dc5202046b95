// Stand-in for Fabric Crashlytics, the crash-report service: nothing is reported.
namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		public static void SetDebugMode(bool debugMode) { }
	}
}
