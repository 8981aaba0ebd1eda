// A plain stand-in for the ad service: always ready, and showing an ad writes a line.
namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static bool IsReady(string zoneId) {
			return true;
		}

		public static void Show(string zoneId) {
			System.Console.WriteLine("ad shown in " + zoneId);
		}
	}
}
