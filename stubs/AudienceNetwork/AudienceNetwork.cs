// Plain stand-in for Facebook's Audience Network ad service: a banner view and an interstitial
// that load when asked, print when shown and raise the delegates the caller set; a shown
// interstitial closes on the next frame.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }

    public class AdView
    {
        readonly string placementId;
        bool disposed;
        public Action<string> AdViewDidFailWithError;
        public Action AdViewWillLogImpression, AdViewDidClick;
        public AdView(string placementId, AdSize size) { this.placementId = placementId; }
        public void Register(GameObject owner) { }
        public void LoadAd() { }

        public bool Show(double y)
        {
            Console.WriteLine("[audience] banner " + placementId + " shown at " + y);
            AdViewWillLogImpression?.Invoke();
            return true;
        }

        public void Dispose() => disposed = true;
        public static implicit operator bool(AdView view) => view != null && !view.disposed;
        public override string ToString() => "AdView " + placementId + (disposed ? " (disposed)" : "");
    }

    public class InterstitialAd
    {
        readonly string placementId;
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose;
        public Action<string> InterstitialAdDidFailWithError;
        public InterstitialAd(string placementId) { this.placementId = placementId; }
        public void Register(GameObject owner) { }
        /// <summary>
        /// InterstitialAdDidLoad fires inside LoadAd, before it returns, where the real SDK fetches
        /// the ad over the network and calls back later.
        /// </summary>
        public void LoadAd() => InterstitialAdDidLoad?.Invoke();

        public bool Show()
        {
            Console.WriteLine("[audience] interstitial " + placementId + " shown");
            InterstitialAdWillLogImpression?.Invoke();
            Engine.tickers.Add(() => { InterstitialAdDidClose?.Invoke(); return false; });
            return true;
        }

        public void Dispose() { }
        public override string ToString() => "InterstitialAd " + placementId;
    }
}
