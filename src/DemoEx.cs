/*
 * A demo panel that drives the ZALDATOScripts singleton from a UI dropdown. Start subscribes three
 * handlers to its events, OnDisable detaches two of them, and Update copies
 * ZALDATOKeyID.textDisplay into txtDisplay every frame. CallDropDownAction runs one ad, Facebook
 * or display action chosen by the dropdown index, and CallNextScene loads scene index 1
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALDATO;

public class DemoEx : MonoBehaviour
{
	public Text txtDisplay;
	string key = "jSonValue";

	public Dropdown dropDownMenu;

	public GameObject gCanvasMoreGame;
	public GameObject gBanner;
	public GameObject[] gIcons;

	/// <summary>
	/// ZALDATOScripts.THIS must exist before this Start runs.
	/// </summary>
	void Start(){
		ZALDATO.ZALDATOScripts.THIS.OnZALDATOBonusHandler += THIS_OnZALDATOBonusHandler;
		ZALDATO.ZALDATOScripts.THIS.OnZALDATOAdsLoadFailHandler += THIS_OnZALDATOAdsLoadFailHandler1;
		ZALDATO.ZALDATOScripts.THIS.OnZALDATORemoteCfHandler += THIS_OnZALDATORemoteCfHandler;
	}

	void THIS_OnZALDATOAdsLoadFailHandler1 (ZALDATOScripts.AD_TYPE type, string mess){
	}

	void THIS_OnZALDATOAdsLoadFailHandler (string mess){
		Debug.LogError ("---ZALDATOAds---: " + mess);
	}
	/// <summary>
	/// Each remote config entry is logged at error level as key and value.
	/// </summary>
	void THIS_OnZALDATORemoteCfHandler (Bonus bo){
		Debug.LogError ("---ZALDATO Earn---: " + bo.key + " vs " + bo.value);
	}

	void THIS_OnZALDATOBonusHandler ()
	{
		Debug.LogError ("Add coin/diamond for user here");
	}

	/// <summary>
	/// Detaches the bonus and remote config handlers so ZALDATOScripts.THIS no longer calls into
	/// this component once it is disabled; THIS must still exist at this point.
	/// </summary>
	void OnDisable(){
		ZALDATO.ZALDATOScripts.THIS.OnZALDATOBonusHandler -= THIS_OnZALDATOBonusHandler;
		ZALDATO.ZALDATOScripts.THIS.OnZALDATORemoteCfHandler -= THIS_OnZALDATORemoteCfHandler;
	}

	void Update(){
		// This runs every frame, so text written by cases 7 and 8 of CallDropDownAction shows for
		// at most one frame before ZALDATOKeyID.textDisplay replaces it.
		txtDisplay.text = ZALDATOKeyID.textDisplay;
	}

	public void CallNextScene(){
		Application.LoadLevelAsync (1);
	}

	public void CallDropDownAction(){
		string action = dropDownMenu.captionText.text;
		// Branches on the selected index, not on the caption text, so reordering the dropdown
		// options changes which action each entry runs; any index above 14 does nothing.
		switch (dropDownMenu.value){
		case 0:
			ZALDATO.ZALDATOScripts.THIS.ShowBanner ();
			Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventViewItem);
			break;
		case 1:
			ZALDATO.ZALDATOScripts.THIS.HideBanner ();
			Debug.LogError ("Hidebanner");
			break;
		case 2:
			ZALDATO.ZALDATOScripts.THIS.ShowInterstitial ();
			break;
		case 3:
			ZALDATO.ZALDATOScripts.THIS.ShowVideoReward ();
			break;
		case 4:
			ZALDATO.FBLogin.GetInstace().PromptForFBLogin (null);
			break;
		case 5:
			ZALDATO.FBLogin.ShareFeedFB ();
			break;
		case 6:
			ZALDATO.FBLogin.CallFBInviteFriend ();
			break;
		case 7:
			ZALDATO.ZALDATOScripts.THIS.ShowBanner();
			// Concatenating with string.Empty turns the fbAdView reference into text through its
			// ToString, and gives an empty string when it is null.
			txtDisplay.text = string.Empty + ZALDATO.ZALDATOScripts.THIS.fbAdView;
			break;
		case 8:
			ZALDATO.ZALDATOScripts.THIS.ShowInterstitial();
			txtDisplay.text = string.Empty + ZALDATO.ZALDATOScripts.THIS.fbInterstitialAd;
			break;
		case 9:
			ZALDATO.FBLogin.CallLogAppEvent ();
			break;
		case 10:
			ZALDATO.ZALDATOScripts.THIS.ShowUnityVideo ();
			break;
		case 11:
			// The canvas is assigned before the show call, so that call sees this scene's
			// gCanvasMoreGame.
			ZALDATO.ZALDATOScripts.THIS.gCanvasMoreGame = gCanvasMoreGame;
			ZALDATO.ZALDATOScripts.THIS.ShowMoreGame();
			break;
		case 12:
			gBanner.SetActive(true);
			break;
		case 13:
			gBanner.SetActive(false);
			break;
		case 14:
			ZALDATO.ZALDATOScripts.THIS.gCanvasMoreGame = gCanvasMoreGame;
			ZALDATO.ZALDATOScripts.THIS.ShowMyInterstitial();
			break;
		default:
			
			break;
		}
	}
}
