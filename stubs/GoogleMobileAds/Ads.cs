// Stand-in for the Google Mobile Ads plug-in's GoogleMobileAds.Api (ad network SDK, not available here): banners and interstitials that load at once and print what was asked; no network.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public AdSize(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
    }

    public enum AdPosition { Bottom = 1 }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        readonly string id;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            id = adUnitId;
            Console.WriteLine($"Ads: banner create {id} {adSize.Width}x{adSize.Height} {position}");
        }

        /// <summary>
        /// Raises OnAdLoaded synchronously inside this call, while the real SDK loads over the
        /// network and raises OnAdLoaded or OnAdFailedToLoad later; OnAdFailedToLoad is never
        /// raised in this stub.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Console.WriteLine($"Ads: banner LoadAd {id}");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show() => Console.WriteLine("Ads: banner Show");
        public void Hide() => Console.WriteLine("Ads: banner Hide");
    }

    public class InterstitialAd
    {
        readonly string id;
        bool loaded, shown, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            id = adUnitId;
            Console.WriteLine($"Ads: interstitial create {id}");
        }

        bool Ready => loaded && !shown && !destroyed;

        /// <summary>
        /// This also loads at once with no failure event, and after Destroy it only prints.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Console.WriteLine($"Ads: interstitial LoadAd {id}");
            if (destroyed) return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            Console.WriteLine($"Ads: interstitial IsLoaded {Ready}");
            return Ready;
        }

        // Shows once: opening then closed at once (nobody watches it here).
        public void Show()
        {
            Console.WriteLine($"Ads: interstitial Show{(Ready ? "" : " (not loaded)")}");
            if (!Ready) return;
            shown = true;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { Console.WriteLine("Ads: interstitial Destroy"); destroyed = true; }
    }
}
