#pragma warning disable 0618
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using AudienceNetwork;
using Facebook.Unity;

namespace ZALDATO
{
    public class IMOFB : MonoBehaviour
    {
        public static IMOFB THIS;

        public string fbInterestitialID = string.Empty;
        public string fbBannerID = string.Empty;

        private AdView adView;

        private InterstitialAd interstitialAd;
        private bool isLoaded;

        #region Unity lifecycle


        /// <summary>
        /// The first instance survives scene loads. Destroy is deferred, so a duplicate still runs
        /// the rest of Awake before it goes away.
        /// </summary>
        void Awake()
        {
            if (THIS == null)
            {
                THIS = this;
                DontDestroyOnLoad(this);
            }

            else if (THIS != this)
                Destroy(gameObject);

            // ActivateApp needs an initialized SDK, so otherwise it waits for the Init callback.
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }

        void Start()
        {
            FB.Init();
            // The placement IDs come from the serialized fields, so they must be set before Start
            // runs.
            this.adView = new AdView(fbBannerID, AdSize.BANNER_HEIGHT_50);
            this.adView.Register(this.gameObject);
            ZALDATOScripts.THIS.fbAdView = this.adView;

            // Set delegates to get notified on changes or when the user interacts with the ad.
            this.adView.AdViewDidFailWithError = (delegate (string error)
            {
                Debug.Log("Ad view failed to load with error: " + error);
            });
            this.adView.AdViewWillLogImpression = (delegate ()
            {
                Debug.Log("Ad view logged impression.");
            });
            this.adView.AdViewDidClick = (delegate ()
            {
                Debug.Log("Ad view clicked.");
            });

            // Initiate a request to load an ad.
            adView.LoadAd();
            LoadInterstitial();
        }

        void Update()
        {

        }

        public void ShowBanner()
        {
            this.adView.Show(0);
        }

        void OnDestroy()
        {
            if (this.adView)
            {
                this.adView.Dispose();
            }
            Debug.Log("AdViewTest was destroyed!");
            if (interstitialAd != null)
            {
                interstitialAd.Dispose();
            }
            Debug.Log("InterstitialAdTest was destroyed!");
        }

        #endregion

        public void ShareScreen()
        {
            StartCoroutine(TakeScreenshot());
        }

        void ShareScreenCallBack(IGraphResult result)
        {
            Debug.LogError("result------------: " + result.ToString());
        }

        IEnumerator TakeScreenshot()
        {
            // ReadPixels must run after the frame has finished rendering, or it reads an
            // incomplete buffer.
            yield return new WaitForEndOfFrame();

            int width = Screen.width;
            int height = Screen.height;
            // The texture is RGB24 at full screen size with no mipmaps, so the PNG has no alpha.
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] screenshot = tex.EncodeToPNG();
            Destroy(tex);

            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", screenshot, "Screenshot.png");

            FB.API("me/photos", HttpMethod.POST, ShareScreenCallBack, wwwForm);
        }

        #region InterstitialAd API

        private void LoadInterstitial()
        {
            // Create the interstitial unit with a placement ID (generate your own on the Facebook app settings).
            // Use different ID for each ad placement in your game.
            this.interstitialAd = new InterstitialAd(fbInterestitialID);

            // Ad callbacks are tied to this GameObject, so they stop when it is destroyed.
            this.interstitialAd.Register(this.gameObject);
            ZALDATOScripts.THIS.fbInterstitialAd = this.interstitialAd;

            // Set delegates to get notified on changes or when the user interacts with the ad.
            this.interstitialAd.InterstitialAdDidLoad = (delegate ()
            {
                Debug.Log("Interstitial ad loaded.");
                // This flag is set only here, when a load succeeds, and ShowInterstitial clears
                // it.
                isLoaded = true;
            });
            this.interstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
            {
                Debug.Log("Interstitial ad failed to load with error: " + error);
            });
            this.interstitialAd.InterstitialAdWillLogImpression = (delegate ()
            {
                Debug.Log("Interstitial ad logged impression.");
            });
            this.interstitialAd.InterstitialAdDidClick = (delegate ()
            {
                Debug.Log("Interstitial ad clicked.");
            });
            // Each interstitial shows once, so closing it disposes it and loads a fresh one.
            this.interstitialAd.InterstitialAdDidClose = (delegate ()
            {
                this.interstitialAd.Dispose();
                LoadInterstitial();
            });

            // Initiate the request to load the ad.
            this.interstitialAd.LoadAd();
        }

        // Present the interstitial ad to the user
        public void ShowInterstitial()
        {
            if (this.isLoaded)
            {
                this.interstitialAd.Show();
                // A loaded ad is shown once; later calls log an error until the load that its
                // close starts completes.
                this.isLoaded = false;
            }
            else
            {
                Debug.LogError("Ad not loaded. Click load to request an ad.");
            }
        }

        #endregion
    }
}
