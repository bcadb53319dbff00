// Stand-ins for the Appodeal and Google Mobile Ads plug-ins (not on NuGet): an ad service is not
// rebuilt. A requested ad counts as loaded at once, a shown ad is printed, and a rewarded video is
// watched to its end unless a test has the player close it first.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoFinished(double amount, string name);
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;
        public static bool VideoClosedEarly;
        static int _loaded;
        static IRewardedVideoAdListener _rewardedVideoListener;

        public static void initialize(string appKey, int adTypes)
        {
            _loaded = adTypes;
            Debug.Log("Appodeal requests ads " + adTypes);
        }

        public static bool isLoaded(int adType)
        {
            // In this stub a type stays loaded for good once it is in the initialize mask, even
            // after it is shown, unlike the Appodeal SDK, where an ad counts as loaded only after
            // it has been fetched. For example, after initialize(…, 3), isLoaded(2) gives 3 & 2 ==
            // 2, so true.
            return (_loaded & adType) == adType;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            _rewardedVideoListener = listener;
        }

        public static void show(int adType)
        {
            Debug.Log("Appodeal shows " + (adType == REWARDED_VIDEO ? "rewarded video" : "interstitial"));
            if (adType == REWARDED_VIDEO && !VideoClosedEarly && _rewardedVideoListener != null)
            {
                _rewardedVideoListener.onRewardedVideoFinished(1, "video");
            }
        }
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob requests banner");
        }

        public void Show()
        {
            Debug.Log("AdMob shows banner");
        }
    }

    public class InterstitialAd
    {
        bool _loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            _loaded = true;
            Debug.Log("AdMob requests interstitial");
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            Debug.Log("AdMob shows interstitial");
        }
    }
}
