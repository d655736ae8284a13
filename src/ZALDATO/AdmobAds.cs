/*
 * Keeps one Google Mobile Ads holder that survives scene loads, and on Start loads a bottom
 * banner, an interstitial and a rewarded video. Start builds the static adRequest first because
 * RequestBanner and Requestinterestitial both load with it. Closing the interstitial destroys and
 * recreates it, closing the video loads another, and a reward writes to txtDisplay and calls
 * ZALDATOScripts.THIS.PayBonus.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;

namespace ZALDATO{
	public class AdmobAds : MonoBehaviour {
		public Text txtDisplay;
		public static AdmobAds instance_;
		public InterstitialAd interstitial;
		public BannerView bannerView;
		static AdRequest adRequest ;
		RewardBasedVideoAd rewardBasedVideo;
		public string bannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
		public string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
		public string  videoId = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_UNIT_ID";

		/// <summary>
		/// The first instance is kept and any later instance destroys its whole GameObject, so
		/// scenes that each contain this component still end up with only one.
		/// </summary>
		void Awake(){
			if(instance_ == null){
				instance_ = this;
				DontDestroyOnLoad(this);
			}else if(instance_ != this){
				Destroy(this.gameObject);
			}
		}

		void Start(){
			adRequest = RequestAds();
			RequestBanner();
			Requestinterestitial();
			RequestRewardBasedVideo();
		}

		/// <summary>
		/// Needs Start to have run first, because bannerView stays null until RequestBanner creates
		/// it.
		/// </summary>
		public void ShowBanner(bool isShow){
			if (isShow) {
				bannerView.Show();
			} else {
				bannerView.Hide();
			}
		}

		void RequestBanner(){
			bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);
			bannerView.LoadAd(adRequest);
			// The banner loads hidden and stays hidden until ShowBanner(true) is called.
			bannerView.Hide();
		}

		public void ShowInterestitial(){
			// Does nothing when the ad has not finished loading, and no retry is queued.
			if (interstitial.IsLoaded()) {
				interstitial.Show();
			}
		}

		void Requestinterestitial(){
			interstitial = new InterstitialAd(adUnitId);
			interstitial.OnAdClosed += HandleInterstitialClosed;
			interstitial.LoadAd(adRequest);
		}

		void HandleInterstitialClosed(object sender, EventArgs args)
		{
			print("HandleInterstitialClosed event received");
			// An interstitial object shows only once, so the closed one is destroyed and a new one
			// is created and loaded with the shared request.
			interstitial.Destroy();
			Requestinterestitial();
		}

		AdRequest RequestAds(){
			AdRequest request = new AdRequest.Builder()
				.Build();
			
			return request;
		}

		void RequestRewardBasedVideo(){
			string adUnitId = videoId;
		
			rewardBasedVideo = RewardBasedVideoAd.Instance;

			// Load the rewarded video ad.
			AdRequest request = new AdRequest.Builder().Build();
			rewardBasedVideo.LoadAd(request, adUnitId);
			// RewardBasedVideoAd.Instance is a shared singleton. These handlers are attached once,
			// from Start, and later reloads go through HandleRewardBasedVideoClosed without
			// subscribing again.
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			// Each video plays once, so closing it loads the next one.
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		}

		void HandleRewardBasedVideoClosed(object sender, EventArgs args)
		{
			rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), videoId);
		}

		public void CallShowVideo(){
			if (rewardBasedVideo.IsLoaded()) {
				rewardBasedVideo.Show();
			}
		}

		void HandleRewardBasedVideoRewarded(object sender, Reward args)
		{
			string type = args.Type;
			double amount = args.Amount;
			print("User rewarded with: " + amount.ToString() + " " + type);
			txtDisplay.text = "User rewarded with: " + amount.ToString() + " ---- " + type;
			// The bonus is granted through ZALDATOScripts; args.Amount and args.Type are only
			// displayed and are not passed on.
			ZALDATOScripts.THIS.PayBonus();
		}
	}
}
