/*
 * Shows a Unity Ads advertisement for the "defaultZone" placement when one is ready, and otherwise
 * does nothing.
 */
using UnityEngine;

public class Ads : MonoBehaviour {

	public static void ShowAd(){
		if (UnityEngine.Advertisements.Advertisement.IsReady("defaultZone"))
		{
			UnityEngine.Advertisements.Advertisement.Show("defaultZone");
		}
	}
}
