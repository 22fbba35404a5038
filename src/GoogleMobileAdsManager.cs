using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Keeps one interstitial requested, with GoogleMobileAdsDemoHandler as its in-app purchase
/// handler, and shows it on demand.
/// </summary>
public class GoogleMobileAdsManager : MonoBehaviour
{

    public string interstitialAdUnitId = "interstitial";

    private InterstitialAd interstitial;

    void Start()
    {
        RequestInterstitial();
    }

    /// <summary>
    /// Shows the ad only when it has loaded; a shown ad is spent, so the next one is requested at
    /// once.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.SetInAppPurchaseHandler(new GoogleMobileAdsDemoHandler());
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Interstitial failed to load: " + args.Message);
    }
}
