// Stand-in for the mobile ads plug-in (not the game's code): the interstitial calls that
// GoogleMobileAdsManager makes, the in-app purchase handler interfaces and the sample's output
// message. A plain stand-in, no network and no ad network: a valid ad unit id loads a blank ad at
// once, which can be shown one time; an in-app purchase from the ad is asked of Billing.Store.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder()
            {
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        /// <summary>
        /// The ad on screen: the last one shown.
        /// </summary>
        public static InterstitialAd Showing;

        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        private readonly string adUnitId;
        private IInAppPurchaseHandler inAppPurchaseHandler;
        private bool loaded;
        private bool shown;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// An empty or null ad unit id fails with "Invalid ad unit id"; any other loads a blank ad
        /// at once.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                if (AdFailedToLoad != null)
                {
                    AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
                }
                return;
            }

            loaded = true;
        }

        /// <summary>
        /// True from a successful load until the ad is shown.
        /// </summary>
        public bool IsLoaded()
        {
            return loaded && !shown;
        }

        /// <summary>
        /// Puts the blank ad on screen; an ad not loaded, or already shown, is not shown.
        /// </summary>
        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            shown = true;
            Showing = this;
        }

        public void SetInAppPurchaseHandler(IInAppPurchaseHandler handler)
        {
            inAppPurchaseHandler = handler;
        }

        /// <summary>
        /// For the host and tests: the user taps the ad's in-app purchase of sku. The handler must
        /// accept the sku, and only a paid answer from the store finishes it through the handler.
        /// </summary>
        public void BuyInAppProduct(string sku)
        {
            if (inAppPurchaseHandler == null || !inAppPurchaseHandler.IsValidPurchase(sku))
            {
                return;
            }
            if (Billing.Store.Purchase(sku))
            {
                inAppPurchaseHandler.OnInAppPurchaseFinished(new InAppPurchaseResult(sku));
            }
        }
    }

    public interface IInAppPurchaseHandler
    {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }

    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        void FinishPurchase();
    }

    /// <summary>
    /// A paid in-app purchase; records whether the handler finished it.
    /// </summary>
    public class InAppPurchaseResult : IInAppPurchaseResult
    {
        public bool Finished;

        private readonly string productId;

        public InAppPurchaseResult(string productId)
        {
            this.productId = productId;
        }

        public string ProductId
        {
            get { return productId; }
        }

        public void FinishPurchase()
        {
            Finished = true;
        }
    }

    /// <summary>
    /// From the plug-in's sample: the message its screen shows.
    /// </summary>
    public class GoogleMobileAdsDemoScript
    {
        public static string OutputMessage { get; set; }
    }
}
