// Plain stand-in for the Google Mobile Ads (AdMob) service: ads load when asked and print when
// shown; a shown interstitial or video closes at once, and a shown video pays its reward.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        readonly string id;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { id = adUnitId; }
        public void LoadAd(AdRequest request) => Console.WriteLine("[admob] banner " + id + " loaded");
        public void Show() => Console.WriteLine("[admob] banner shown");
        public void Hide() => Console.WriteLine("[admob] banner hidden");
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { }
        /// <summary>
        /// The ad counts as loaded at once here and the request is ignored, where AdMob loads it
        /// over the network.
        /// </summary>
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[admob] interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[admob] rewarded video shown");
            // The reward is fixed at 10 coins here; with AdMob the type and amount come from the
            // ad unit's settings.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 10 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
