/*
 * Wraps the TGSDK ad SDK as a scene singleton. Awake initializes it for the current platform and,
 * 0.1 s after init finishes, registers callbacks and preloads ads. ShowAd records the requested
 * AdsType, maps it to a platform scene id and shows the ad only when the SDK reports it can. SDK
 * callbacks become two UniRx streams: stateSubject carries Opened, Started and Closed, and
 * resultSubject carries newRound, Error, Rewarded and Skip, so subscribers follow ad progress
 * without touching the SDK. IsCurrent tells a subscriber which ad type the latest ShowAd asked
 * for.
 */
using Together;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UniRx;


public class AdsYomob : MonoBehaviour
{
    #region id

    private const string IosAppId = "YOUR_IOS_APP_ID";

    private const string AndroidAppId = "YOUR_ANDROID_APP_ID";
    public static string reliveAdId;
    public static string endAdId;
    public static string earnDiamondId;

    private const string reliveAdId_android = "YOUR_ANDROID_RELIVE_SCENE_ID";

    private const string earnDiamondId_android = "YOUR_ANDROID_EARN_DIAMOND_SCENE_ID";

    private const string endAdId_android = "YOUR_ANDROID_END_SCENE_ID";

    private const string reliveAdId_ios = "YOUR_IOS_RELIVE_SCENE_ID";

    private const string earnDiamondId_ios = "YOUR_IOS_EARN_DIAMOND_SCENE_ID";

    private const string endAdId_ios = "YOUR_IOS_END_SCENE_ID";

    #endregion

    public AdsType currentAdsType
    {
        get => _currentAdsType;
        set => _currentAdsType = value;
    }

    private AdsType _currentAdsType = AdsType.None;

    public static AdsYomob Instance;

    public Subject<AdsResult> resultSubject = new Subject<AdsResult>();

    public Subject<AdsState> stateSubject = new Subject<AdsState>();

    private void Awake()
    {
        Instance = this;
        // Preloading waits for the SDK's init-finished callback and then a further 0.1 s timer.
        TGSDK.SDKInitFinishedCallback = (msg) =>
            {
                Debug.Log("TGSDK Init finished : " + msg);
                Observable.Timer(TimeSpan.FromSeconds(0.1f))
                    .Subscribe(_ =>
                    {
                        PreloadAd();
                    });
            }
        ;
        TGSDK.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? IosAppId : AndroidAppId);
    }

    /// <summary>
    /// Asks the SDK whether the mapped scene id can be shown now; CouldShowAd is called twice, once
    /// for the log and once for the result.
    /// </summary>
    public bool IsReady(AdsType adsType)
    {
        var tgAdUnitLocation = GetSceneId(adsType);

        Debug.Log($"isReady {adsType} {TGSDK.CouldShowAd(tgAdUnitLocation)}");
        //When you need to determine if there is an Ad available, call the following method
        return TGSDK.CouldShowAd(tgAdUnitLocation);
    }

    /// <summary>
    /// Compares against the type stored by the latest ShowAd, which is set even when that ad could
    /// not be shown.
    /// </summary>
    public bool IsCurrent(AdsType adsType)
    {
        return currentAdsType == adsType;
    }

    /// <summary>
    /// Maps an ad type to the platform's scene id; any other type, including None, gives an empty
    /// string.
    /// </summary>
    private string GetSceneId(AdsType adsType)
    {
        bool ios = Application.platform == RuntimePlatform.IPhonePlayer;
        switch (adsType)
        {
            case AdsType.earnDiamond:
                return ios ? earnDiamondId_ios : earnDiamondId_android;
            case AdsType.end:
                return ios ? endAdId_ios : endAdId_android;
            case AdsType.relive:
                return ios ? reliveAdId_ios : reliveAdId_android;
        }

        return string.Empty;
    }

    /// <summary>
    /// currentAdsType is updated before the availability check, so a failed show still changes it.
    /// Opened is emitted before TGSDK.ShowAd, so subscribers see it ahead of this show's SDK
    /// callbacks. When the ad cannot be shown, nothing is emitted on either stream; only a log line
    /// is written.
    /// </summary>
    public void ShowAd(AdsType adsType)
    {
        currentAdsType = adsType;
        var tgAdUnitLocation = GetSceneId(adsType);
        if (TGSDK.CouldShowAd(tgAdUnitLocation))
        {
            //When you need to show an Ad, call the following method
            stateSubject.OnNext(AdsState.Opened);
            TGSDK.ShowAd(tgAdUnitLocation);
        }
        else
        {
            Debug.Log("Scene " + tgAdUnitLocation + " could not to show");
        }
    }

    /// <summary>
    /// Opens the SDK's test view for the mapped scene id without checking availability and without
    /// touching currentAdsType or the streams.
    /// </summary>
    public void ShowTestView(AdsType adsType)
    {
        var tgAdUnitLocation = GetSceneId(adsType);

        //When you need to show an test Ad, call the following method
        TGSDK.ShowTestView(tgAdUnitLocation);
    }

    #region Ads Callback

    /// <summary>
    /// Each call reassigns every SDK callback, replacing earlier handlers, and then starts a
    /// preload; TestAds can call it again after the automatic call from Awake.
    /// </summary>
    public void PreloadAd()
    {
        TGSDK.PreloadAdSuccessCallback = (msg) =>
            {
                Debug.Log("PreloadAdSuccessCallback : " + msg);
                // The success message is split on commas and each part is logged as a scene entry.
                string[] strArray = Regex.Split(msg, ",", RegexOptions.IgnoreCase);
                foreach (var text in strArray)
                {
                    Debug.Log(string.Format("TGSDK Scene [{0}]", text));
                }
            }
        ;
        TGSDK.PreloadAdFailedCallback = (msg) =>
            {
                Debug.Log("PreloadAdFailedCallback : " + msg);
            }
        ;

        TGSDK.CPAdLoadedCallback = (msg) =>
            {
                Debug.Log("CPAdLoadedCallback : " + msg);
            }
        ;

        TGSDK.VideoAdLoadedCallback = (msg) =>
            {
                Debug.Log("VideoAdLoadedCallback : " + msg);
            }
        ;

        // A show that starts emits Started on the state stream and newRound on the result stream.
        TGSDK.AdShowSuccessCallback = (msg) =>
            {
                // player started to see adsResult
                stateSubject.OnNext(AdsState.Started);
                resultSubject.OnNext(AdsResult.newRound);
                Debug.Log("AdShowSuccessCallback : " + msg);
            }
        ;

        TGSDK.AdShowFailedCallback = (msg) =>
            {
                resultSubject.OnNext(AdsResult.Error);
                Debug.Log("AdShowFailedCallback : " + msg);
            }
        ;

        TGSDK.AdCompleteCallback = (msg) =>
            {
                Debug.Log("AdCompleteCallback : " + msg);
            }
        ;

        TGSDK.AdCloseCallback = (msg) =>
            {
                stateSubject.OnNext(AdsState.Closed);
                Debug.Log("AdCloseCallback : " + msg);
            }
        ;

        TGSDK.AdClickCallback = (msg) =>
            {
                Debug.Log("AdClickCallback : " + msg);
            }
        ;

        // Reward success and failure map to Rewarded and Skip on the result stream, while close
        // only emits Closed, so a subscriber needs both streams to learn how an ad ended.
        TGSDK.AdRewardSuccessCallback = (msg) =>
            {
                // player get reward
                resultSubject.OnNext(AdsResult.Rewarded);
                Debug.Log("AdRewardSuccessCallback : " + msg);
            }
        ;

        TGSDK.AdRewardFailedCallback = (msg) =>
            {
                // player not get reward
                resultSubject.OnNext(AdsResult.Skip);
                Debug.Log("AdRewardFailedCallback : " + msg);
            }
        ;
        TGSDK.PreloadAd();
    }

    #endregion

    /// <summary>
    /// Tags the user in the SDK as a small-payment user, passing price for both amount arguments.
    /// </summary>
    public void ReportRemoveAds(String isoCurrency, float price)
    {
        TGSDK.TagPayingUser(TGPayingUser.TGSmallPaymentUser, isoCurrency, price, price);
    }
}
