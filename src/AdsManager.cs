/*
 * A persistent singleton that starts two ad SDKs in Start: Appodeal for interstitials and rewarded
 * video, and Google Mobile Ads for a bottom banner and a second interstitial. The show methods
 * only display an ad that has already loaded; otherwise they do nothing. The reward callback
 * stored by ShowRewardedVideo runs from Appodeal's finished callback, which reaches this object
 * because it registers itself as the listener.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

public class AdsManager : MonoBehaviour, IRewardedVideoAdListener
{

    public static AdsManager Instance;

    public string AppKey;

    public string InterstitialId;
    public string BannerId;

    InterstitialAd interstitial;

    BannerView bannerView;

    UnityAction onVideoFinished;

    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Appodeal.initialize(AppKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
        Appodeal.setRewardedVideoCallbacks(this);

        InitializeAdMob();
    }

    void InitializeAdMob()
    {
        bannerView = new BannerView(BannerId, AdSize.SmartBanner, AdPosition.Bottom);

        var request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();

        // Loading the AdMob interstitial here means ShowAdMobInterstitial can find one ready on
        // its first call.
        RequestAdMobInterstitial();
    }

    void RequestAdMobInterstitial()
    {
        interstitial = new InterstitialAd(InterstitialId);

        var request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    public void ShowAdMobInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }

        // A new interstitial is requested after every call, shown or not, and it replaces the
        // reference.
        RequestAdMobInterstitial();
    }

    public bool IsInterstitialLoaded()
    {
        return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
    }

    /// <summary>
    /// onFinished runs only when the rewarded video is watched to its end.
    /// </summary>
    public void ShowRewardedVideo(UnityAction onFinished)
    {
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            onVideoFinished = onFinished;
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }

        else if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        // Runs the callback stored by the last ShowRewardedVideo call that found a video loaded;
        // the callback is kept afterwards, not cleared.
        onVideoFinished();
    }
}
