/*
 * Process-wide static settings: logging and connection-check delegates, a request time limit and
 * two log switches.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
	public static class PlayFabPluginSettings
	{
		public static StringResult LogAction = null;

		public static InternetConnectionResult CheckInternetConnection = null;

		public static float MaxRequestTime { get; set; }
		public static bool LogEnable { get; set; }
		public static bool ServerLogEnable { get; set; }
	}
}
