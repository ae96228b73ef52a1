/*
 * Wraps Google Mobile Ads banner and interstitial ads. Init creates a bottom banner, loads it and
 * hides it at once, so it appears only through ShowBanner. Init also creates and loads an
 * interstitial. When an interstitial opens, game time is paused. When it closes or fails to load,
 * the current interstitial is unhooked and destroyed, and a new one is created, loaded and hooked.
 * A ready ad is therefore requested again after each use.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class SUAdmob : BaseSUUnit {

    [SerializeField]
    private string AndroidBannerId;
    [SerializeField]
    private string AndroidIadsId;
    [SerializeField]
    private string IOSBannerId;
    [SerializeField]
    private string IOSIadsId;

    private BannerView GA_Banner;
    private InterstitialAd GA_Iad;
 
    public override void Init()
    {          
        HelperSystem.Log.LogNormal ("Google Admob Init!---");
        HelperSystem.Log.LogNormal ("GA Banner Loading--");
        // The serialized Android ad unit IDs are the ones passed to both ad objects here and when
        // the interstitial is recreated.
        GA_Banner = new BannerView (AndroidBannerId, AdSize.Banner, AdPosition.Bottom);
        AdRequest GA_BAD = new AdRequest.Builder ().Build ();
        GA_Banner.OnAdLoaded += GA_Banner_OnAdLoaded;
        GA_Banner.OnAdFailedToLoad += GA_Banner_OnAdFailedToLoad;
        GA_Banner.OnAdClosed += GA_Banner_OnAdClosed;
        GA_Banner.OnAdOpening += GA_Banner_OnAdOpening;

        GA_Banner.LoadAd (GA_BAD);
        // Hiding right after LoadAd keeps the banner off screen until a panel calls ShowBanner.
        GA_Banner.Hide ();

        HelperSystem.Log.LogNormal ("GA Iads Loading--");
        GA_Iad = new InterstitialAd (AndroidIadsId);
        AdRequest GA_IAD = new AdRequest.Builder ().Build ();

        GA_Iad.OnAdLoaded += GA_Iad_OnAdLoaded;
        GA_Iad.OnAdFailedToLoad += GA_Iad_OnAdFailedToLoad;
        GA_Iad.OnAdClosed += GA_Iad_OnAdClosed;
        GA_Iad.OnAdOpening += GA_Iad_OnAdOpening;
        GA_Iad.LoadAd (GA_IAD);
    }

    void GA_Iad_OnAdOpening (object sender, System.EventArgs e)
    {
        HelperSystem.Log.LogNormal ("Google Admob Iad Opening");
        // Setting the time scale to 0 freezes Time.deltaTime-driven gameplay while the
        // interstitial covers the screen; the close handler sets it back to 1.
        Time.timeScale = 0;
    }

    void GA_Iad_OnAdClosed (object sender, System.EventArgs e)
    {
        HelperSystem.Log.LogNormal ("Google Admob Iad Closed");
        // Handlers are removed from the old ad before Destroy and attached to the new one, so each
        // ad object keeps exactly one set of callbacks.
        GA_Iad.OnAdLoaded -= GA_Iad_OnAdLoaded;
        GA_Iad.OnAdFailedToLoad -= GA_Iad_OnAdFailedToLoad;
        GA_Iad.OnAdClosed -= GA_Iad_OnAdClosed;
        GA_Iad.OnAdOpening -= GA_Iad_OnAdOpening;

        GA_Iad.Destroy ();
        GA_Iad = new InterstitialAd (AndroidIadsId);
        GA_Iad.LoadAd (new AdRequest.Builder ().Build ());


        GA_Iad.OnAdLoaded += GA_Iad_OnAdLoaded;
        GA_Iad.OnAdFailedToLoad += GA_Iad_OnAdFailedToLoad;
        GA_Iad.OnAdClosed += GA_Iad_OnAdClosed;
        GA_Iad.OnAdOpening += GA_Iad_OnAdOpening;
        Time.timeScale = 1;
    }

    /// <summary>
    /// A failed load triggers the same destroy, recreate and reload cycle as a close, so a new
    /// request is made after every failure.
    /// </summary>
    void GA_Iad_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
    {
        HelperSystem.Log.LogError ("Google Admob Iad Failed to Load ", e.Message);

        GA_Iad.OnAdLoaded -= GA_Iad_OnAdLoaded;
        GA_Iad.OnAdFailedToLoad -= GA_Iad_OnAdFailedToLoad;
        GA_Iad.OnAdClosed -= GA_Iad_OnAdClosed;
        GA_Iad.OnAdOpening -= GA_Iad_OnAdOpening;
        GA_Iad.Destroy ();
        GA_Iad = new InterstitialAd (AndroidIadsId);
        GA_Iad.LoadAd (new AdRequest.Builder ().Build ());


        GA_Iad.OnAdLoaded += GA_Iad_OnAdLoaded;
        GA_Iad.OnAdFailedToLoad += GA_Iad_OnAdFailedToLoad;
        GA_Iad.OnAdClosed += GA_Iad_OnAdClosed;
        GA_Iad.OnAdOpening += GA_Iad_OnAdOpening;

    }

    void GA_Iad_OnAdLoaded (object sender, System.EventArgs e)
    {
        HelperSystem.Log.LogNormal ("Google Admob Iad Loaded");
    }

    void GA_Banner_OnAdOpening (object sender, System.EventArgs e)
    {
        HelperSystem.Log.LogNormal ("Google Admob Banner Ad Opening");
    }

    void GA_Banner_OnAdClosed (object sender, System.EventArgs e)
    {
        HelperSystem.Log.LogNormal ("Google Admob Banner Ad Closed");
    }

    void GA_Banner_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
    {
        HelperSystem.Log.LogError ("Google Admob Banner Ad Failed To Load", e.Message);
    }

    void GA_Banner_OnAdLoaded (object sender, System.EventArgs e)
    {
        HelperSystem.Log.LogNormal ("Google Admob Banner Ad Loaded");
    }

    /// <summary>
    /// Does nothing if the interstitial has not finished loading.
    /// </summary>
    public void ShowIads()
    {
		if (GA_Iad.IsLoaded ()) 
		{
	        GA_Iad.Show ();
	        HelperSystem.Log.LogNormal ("Google Admob Iad Shoowwwwww");
		}
    }

    public void ShowBanner()
    {        
        GA_Banner.Show ();
    }

    public void HideBanner()
    {
        GA_Banner.Hide ();
    }

}
