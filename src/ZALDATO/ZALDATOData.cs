/*
 * Global static state for the ad SDK: server endpoints built from gameID, ad rotation delays and
 * indexes, loaded ad lists and load flags. It also keeps a pending-message flag and its payload in
 * PlayerPrefs. AddMessage and SetDataValue store them, HaveMessage and GetMessageData read them,
 * and ReadMessage clears both. The remaining helpers decode percent escapes in a URL, read the
 * Android package version through JNI, and return the value after '=' from a matching line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine.UI;

namespace ZALDATO{
	public class ZALDATOData : MonoBehaviour{
		#region PUBLIC
		public static string gameID = "91";

		public static string zaldatoURL = "http://sdk.adserver.example";
		/// <summary>
		/// Endpoints are built on each read, so they follow the gameID that ZALDATOInitAds sets.
		/// </summary>
		public static string zaldatoGetAdsConfig => zaldatoURL + "/api/v2/apps/" + gameID + "/configs";
		public static string zaldatoGetAds => zaldatoURL + "/api/v2/apps/" + gameID + "/ads";
		public static string zaldatoPostImpression 	=> zaldatoURL + "/api/v2/apps/" + gameID + "/ads/impression";
		public static string zaldatoPostClick 		=> zaldatoURL + "/api/v2/apps/" + gameID + "/ads/click";
		/// <summary>
		/// This endpoint ends with a slash, so callers append the action path themselves.
		/// </summary>
		public static string zaldatoPostAction 		=> zaldatoURL + "/api/v2/apps/" + gameID + "/ads/";
		public static string zaldatoPostAppIntall 	=> zaldatoURL + "/api/v2/apps/" + gameID + "/installs";

		public static int timeInterstitialDelay = 10;
		public static int indexInter = 0;

		public static int timeBannerDelay = 10;
		public static int indexBanner = 1;

		public static List<int> lstMoreGameID = new List<int> ();
		public static int totalIcon = 0;

		public static List<GameItem> lstBanner;
		public static List<GameItem> lstInter;
		public static List<GameItem> lstIcon;
		public static List<GameItem> lstMoreGame;

		public static string deviceID = string.Empty;
		public static string appConfig = string.Empty;
		public static bool isAdsLoaded = false;
		public static bool isConfigLoaded = false;

		public static List<int> lstAdNetworkOrder;
		public static List<int> lstVideo;
		public static List<int> lstBannerAds;

		public static int houseBannerPercent = 0;
		public static int houseInterstitialPercent = 0;

		public static string GamePackage = string.Empty;	

		public static bool isPortrait = false;
		public static bool isShowBannerBottom;
		#endregion

		static string messagekey = "MessageReceived";
		static string keyData = "FBKEYDATA";

		public static bool HaveMessage(){
			// Only a stored 1 counts as a message; any other value means none, including the
			// default 0 and the 18 that ReadMessage writes.
			return (PlayerPrefs.GetInt(messagekey, 0) == 1) ? true : false;
		}

		public static string GetMessageData(){
			return PlayerPrefs.GetString(keyData);
		}

		public static void AddMessage(){
			PlayerPrefs.SetInt(messagekey, 1);
			PlayerPrefs.Save ();
		}

		public static void ReadMessage ()
		{
			PlayerPrefs.SetInt (messagekey, 18);
			// The SetInt above is written to disk by the PlayerPrefs.Save call inside DeletaData.
			DeletaData ();
		}

		public static void SetDataValue(string data){
			PlayerPrefs.SetString(keyData, data);
			PlayerPrefs.Save ();
		}

		static void DeletaData ()
		{
			PlayerPrefs.SetString(keyData, string.Empty);
			PlayerPrefs.Save ();
		}

		#region Methods
		/// <summary>
		/// Collects each distinct '%' together with the two characters after it, then replaces
		/// every occurrence with the character for that hex code; "a%20b%2Fc" becomes "a b/c". Each
		/// '%' must be followed by two hex digits, otherwise the indexing or the parse fails.
		/// </summary>
		public static string GetURLFromRAW(string url){
			List<string> lst = new List<string> ();
			for (int i = 0; i < url.Length; i++)
			{
				if (url [i].ToString ().Contains ("%")&& !lst.Contains(url [i] + string.Empty + url [i + 1] + string.Empty + url [i + 2])) {
					lst.Add (url [i] + string.Empty + url [i + 1] + string.Empty + url [i + 2]);
				}
			}

			for (int j = 0;j < lst.Count ;j++){
				// Each code is parsed as hex, so %2F gives 47, which is '/'; a multi-byte UTF-8
				// sequence is decoded byte by byte into separate characters.
				if (url.Contains (lst[j]))
					url = url.Replace ((lst [j]).ToString (), System.Convert.ToChar (System.Int32.Parse (lst [j].Replace ("%", string.Empty), NumberStyles.AllowHexSpecifier)).ToString ());
			}
			return url;
		}

		/// <summary>
		/// Android only: it calls through JNI to the current activity's PackageManager and requests
		/// package info with flags 0.
		/// </summary>
		public static int GetVersionCode(){
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaObject pacMgr = activity.Call<AndroidJavaObject>("getPackageManager");
			string packageName = activity.Call<string>("getPackageName");

			AndroidJavaObject packInfo = pacMgr.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
			int versionCode = packInfo.Get<int>("versionCode");
			return versionCode;
		}

		/// <summary>
		/// Uses the same lookup as GetVersionCode but reads the versionName string instead.
		/// </summary>
		public static string GetVersionName(){
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaObject pacMgr = activity.Call<AndroidJavaObject>("getPackageManager");
			string packageName = activity.Call<string>("getPackageName");

			AndroidJavaObject packInfo = pacMgr.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
			string versionName = packInfo.Get<string>("versionName");
			return versionName;
		}

		/// <summary>
		/// Returns the text after the first '=' in the last line that contains compare, or an empty
		/// string when no line matches; for "id=a=b" it returns "a=b". Every matching line must
		/// contain '='.
		/// </summary>
		public static string GetStringFromText(string[] input, string compare){
			var reValue = string.Empty;
			for (int i = 0; i < input.Length; i++)
			{
				if (input[i].Contains(compare)) {
					reValue = input [i].Split (new char[]{ '=' }, 2)[1];
				}
			}
			return reValue;
		}
		#endregion
	}
}
