using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

namespace ZALDATO
{
    /// <summary>
    /// The kit's single entry point, on the kit prefab beside the ad components: shows network and
    /// house ads, reports failures and bonuses through its events, writes each outcome to
    /// ZALDATOKeyID.textDisplay, and fetches the remote config at start.
    /// </summary>
    public class ZALDATOScripts : MonoBehaviour
    {
        public enum AD_TYPE { BANNER, INTERSTITIAL, VIDEO, MOREGAME }

        public delegate void ZALDATOBonusHandler();
        public delegate void ZALDATOAdsLoadFailHandler(AD_TYPE type, string mess);
        public delegate void ZALDATORemoteCfHandler(Bonus bo);

        public event ZALDATOBonusHandler OnZALDATOBonusHandler;
        public event ZALDATOAdsLoadFailHandler OnZALDATOAdsLoadFailHandler;
        public event ZALDATORemoteCfHandler OnZALDATORemoteCfHandler;

        public static ZALDATOScripts THIS;
        public GameObject gCanvasMoreGame;
        public AudienceNetwork.AdView fbAdView;
        public AudienceNetwork.InterstitialAd fbInterstitialAd;

        /// <summary>
        /// The first instance survives scene loads; a later copy destroys its whole GameObject.
        /// </summary>
        void Awake()
        {
            if (THIS == null)
            {
                THIS = this;
                DontDestroyOnLoad(this);
            }
            else if (THIS != this)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Fetches the remote config with the same package and device headers as the ad requests,
        /// stores it as the app config and hands each top-level key/value to the listeners.
        /// </summary>
        IEnumerator Start()
        {
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            dicHeader.Add("pn", ZALDATOData.GamePackage);
            dicHeader.Add("d", ZALDATOData.deviceID);
            WWW www = new WWW(ZALDATOData.zaldatoGetAdsConfig, null, dicHeader);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Remote config failed: " + www.error);
                yield break;
            }
            ZALDATOData.appConfig = www.text;
            ZALDATOData.isConfigLoaded = true;
            foreach (KeyValuePair<string, SimpleJSON.JSONNode> pair in SimpleJSON.JSON.Parse(www.text))
            {
                Bonus bo = new Bonus();
                bo.SetKey(pair.Key);
                bo.SetValue(pair.Value);
                if (OnZALDATORemoteCfHandler != null) OnZALDATORemoteCfHandler(bo);
            }
        }

        public void ShowBanner()
        {
            if (AdmobAds.instance_ != null)
            {
                AdmobAds.instance_.ShowBanner(true);
                Display("Admob banner shown");
            }
            else
            {
                IMOFB.THIS.ShowBanner();
                Display("Facebook banner shown");
            }
        }

        public void HideBanner()
        {
            if (AdmobAds.instance_ != null)
            {
                AdmobAds.instance_.ShowBanner(false);
                Display("Admob banner hidden");
            }
        }

        public void ShowInterstitial()
        {
            if (AdmobAds.instance_ != null && AdmobAds.instance_.interstitial.IsLoaded())
            {
                Display("Admob interstitial shown");
                AdmobAds.instance_.ShowInterestitial();
            }
            else
            {
                IMOFB.THIS.ShowInterstitial();
                LoadFail(AD_TYPE.INTERSTITIAL, "Admob interstitial not loaded");
            }
        }

        public void ShowVideoReward()
        {
            if (AdmobAds.instance_ != null && RewardBasedVideoAd.Instance.IsLoaded())
            {
                Display("Admob video shown");
                AdmobAds.instance_.CallShowVideo();
            }
            else
            {
                LoadFail(AD_TYPE.VIDEO, "Admob video not loaded");
            }
        }

        public void ShowUnityVideo()
        {
            Display(Advertisement.IsReady("rewardedVideo") ? "Unity video shown" : "Unity video not ready");
            ZALDATOUnityAds.THIS.ShowVideo();
        }

        /// <summary>
        /// The more-games panel is child 1 of the canvas; it needs the more-games list.
        /// </summary>
        public void ShowMoreGame()
        {
            ShowOnCanvas(ZALDATOData.lstMoreGame, AD_TYPE.MOREGAME, "More games", 1);
        }

        /// <summary>
        /// The house interstitial is child 2 of the canvas, with the close button (child 3).
        /// </summary>
        public void ShowMyInterstitial()
        {
            ShowOnCanvas(ZALDATOData.lstInter, AD_TYPE.INTERSTITIAL, "House interstitial", 2, 3);
        }

        /// <summary>
        /// Shows the canvas with the given children when the ad's list has an item, else reports
        /// the load failure.
        /// </summary>
        void ShowOnCanvas(List<GameItem> list, AD_TYPE type, string ad, params int[] children)
        {
            if (list == null || list.Count == 0)
            {
                LoadFail(type, ad + " not loaded");
                return;
            }
            gCanvasMoreGame.SetActive(true);
            foreach (int child in children)
            {
                gCanvasMoreGame.transform.GetChild(child).gameObject.SetActive(true);
            }
            Display(ad + " shown");
        }

        /// <summary>
        /// Called by the video networks when a rewarded video pays out.
        /// </summary>
        public void PayBonus()
        {
            Display("Bonus paid");
            if (OnZALDATOBonusHandler != null) OnZALDATOBonusHandler();
        }

        void LoadFail(AD_TYPE type, string mess)
        {
            Display(mess);
            if (OnZALDATOAdsLoadFailHandler != null) OnZALDATOAdsLoadFailHandler(type, mess);
        }

        void Display(string mess)
        {
            ZALDATOKeyID.textDisplay = mess;
        }
    }
}
