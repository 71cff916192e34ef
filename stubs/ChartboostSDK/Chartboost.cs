// Stand-in for the Chartboost ad network SDK (ChartboostSDK), which is not here: no network, no
// ads shown. Caching an ad marks it cached and raises its didCache event; showing one asks
// shouldDisplay, then raises the close and dismiss events (and, for a rewarded video,
// didCompleteRewardedVideo); a shown ad is no longer cached until cached again, which auto
// caching does at once. Only the members ChartboostManager calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        NoAdFound
    }

    public enum CBClickError
    {
        Internal
    }

    public enum CBMediation
    {
        AdMob
    }

    public enum CBStatusBarBehavior
    {
        Ignore
    }

    public class CBInPlay
    {
        public void show()
        {
            Debug.Log("Chartboost: in-play ad shown");
        }

        public void click()
        {
            Debug.Log("Chartboost: in-play ad clicked");
        }
    }

    public class Chartboost : MonoBehaviour
    {
        const string Interstitial = "interstitial", MoreApps = "more apps", RewardedVideo = "rewarded video", InPlay = "in-play";

        static readonly HashSet<string> cached = new HashSet<string>();
        static bool initialized, autoCache = true, ageGatePassed;
        static CBMediation mediation;
        static string mediationVersion;

        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToLoadRewardedVideo, didFailToLoadInPlay;
        public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial;
        public static event Action<CBLocation> didDismissMoreApps, didCloseMoreApps, didClickMoreApps, didCacheMoreApps;
        public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo;
        public static event Action<CBLocation> didCacheInPlay, willDisplayVideo;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayMoreApps, shouldDisplayRewardedVideo;
        public static event Action<CBLocation, CBClickError> didFailToRecordClick;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action didPauseClickForConfirmation;

        // The SDK starts when its component wakes, with nothing cached.
        void Awake()
        {
            cached.Clear();
            // Initialization succeeds at once and without any app ID, signature or network check,
            // unlike the Chartboost SDK.
            initialized = true;
            didInitialize?.Invoke(true);
        }

        public static bool isInitialized()
        {
            return initialized;
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
        }

        /// <summary>
        /// The mediation and age-gate values are only kept; nothing in this stub reads them.
        /// </summary>
        public static void setMediation(CBMediation mediator, string version)
        {
            mediation = mediator;
            mediationVersion = version;
        }

        public static void didPassAgeGate(bool pass)
        {
            ageGatePassed = pass;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            Cache(Interstitial, location, didCacheInterstitial);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            // The location is ignored: one cache per ad type serves every location, whereas the
            // SDK keeps a cache for each location.
            return cached.Contains(Interstitial);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (Show(Interstitial, location, shouldDisplayInterstitial, didFailToLoadInterstitial))
                Close(Interstitial, location, didDismissInterstitial, didCloseInterstitial, didCacheInterstitial);
        }

        public static void cacheMoreApps(CBLocation location)
        {
            Cache(MoreApps, location, didCacheMoreApps);
        }

        public static bool hasMoreApps(CBLocation location)
        {
            return cached.Contains(MoreApps);
        }

        public static void showMoreApps(CBLocation location)
        {
            if (Show(MoreApps, location, shouldDisplayMoreApps, didFailToLoadMoreApps))
                Close(MoreApps, location, didDismissMoreApps, didCloseMoreApps, didCacheMoreApps);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Cache(RewardedVideo, location, didCacheRewardedVideo);
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return cached.Contains(RewardedVideo);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!Show(RewardedVideo, location, shouldDisplayRewardedVideo, didFailToLoadRewardedVideo))
                return;
            willDisplayVideo?.Invoke(location);
            // No reward amount is set up on a dashboard here, so the video grants 0.
            didCompleteRewardedVideo?.Invoke(location, 0);
            Close(RewardedVideo, location, didDismissRewardedVideo, didCloseRewardedVideo, didCacheRewardedVideo);
        }

        public static void cacheInPlay(CBLocation location)
        {
            Cache(InPlay, location, didCacheInPlay);
        }

        public static bool hasInPlay(CBLocation location)
        {
            return cached.Contains(InPlay);
        }

        // An in-play ad is handed out once per caching.
        public static CBInPlay getInPlay(CBLocation location)
        {
            return cached.Remove(InPlay) ? new CBInPlay() : null;
        }

        public static void trackInAppGooglePlayPurchaseEvent(string title, string description, string price, string currency, string productID, string purchaseData, string purchaseSignature)
        {
            // Only logs the purchase; nothing is sent to Chartboost, as the SDK would do.
            Debug.Log("Chartboost: purchase tracked: " + productID + " " + price + " " + currency);
        }

        static void Cache(string ad, CBLocation location, Action<CBLocation> didCache)
        {
            cached.Add(ad);
            didCache?.Invoke(location);
        }

        static bool Show(string ad, CBLocation location, Func<CBLocation, bool> shouldDisplay, Action<CBLocation, CBImpressionError> didFailToLoad)
        {
            if (!cached.Contains(ad))
            {
                didFailToLoad?.Invoke(location, CBImpressionError.NoAdFound);
                return false;
            }
            if (shouldDisplay != null && !shouldDisplay(location))
                return false;
            Debug.Log("Chartboost: " + ad + " shown at " + location);
            return true;
        }

        static void Close(string ad, CBLocation location, Action<CBLocation> didDismiss, Action<CBLocation> didClose, Action<CBLocation> didCache)
        {
            cached.Remove(ad);
            didDismiss?.Invoke(location);
            didClose?.Invoke(location);
            if (autoCache)
                Cache(ad, location, didCache);
        }
    }
}
