/*
 * Static placeholder ids for the ad networks, a more-games list, and textDisplay, a string DemoEx
 * copies into its label every frame; the component itself has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZALDATO{
	public class ZALDATOKeyID : MonoBehaviour{
		//Setup your admob network
		public static string admobBannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
		public static string admobInterID = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
		public static string admobVideoID = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_UNIT_ID";

		//Setup your unity video network
		public static string unityID = "UNITY_GAME_ID"; 
		public static List<GameItem> lstMoreGame;
		public static string fbBannerID = "FB_BANNER_PLACEMENT_ID";
		public static string fbInterID = "FB_INTERSTITIAL_PLACEMENT_ID";
		public static string textDisplay = string.Empty;
	}
}
