/*
 * Shows a rewarded ad when its button is clicked and turns the ad's outcome into calls on a reward
 * callback. Clicking hides the button at once, so Init must be called again to show it when an ad
 * of this type is ready. Start and Init both do nothing if the ad singleton is missing.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


public class AdsButton : MonoBehaviour
{
    public Button adsBtn;
    public AdsType adsType;
    public IAdsReward rewardInterface;
    void Start()
    {
        if (AdsYomob.Instance != null)
        {
            // ThrottleFirst passes the first click and drops further clicks for one second, so a
            // double tap starts only one ad.
            adsBtn.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(1)).Subscribe(_ => OnAds()).AddTo(this);
            // CombineLatest fires only after both streams have a value, then again on each change
            // of either, filtered to ads of this type.
            AdsYomob.Instance.stateSubject.CombineLatest(AdsYomob.Instance.resultSubject, Tuple.Create)
            .Where(_ => AdsYomob.Instance.IsCurrent(adsType)).Subscribe(t => OnAdsStateChange(t.Item1, t.Item2)).AddTo(this);
        }
    }
    public void Init()
    {
        if (AdsYomob.Instance != null)
        {
            adsBtn.gameObject.SetActive(AdsYomob.Instance.IsReady(adsType));
        }
    }

    void OnAds()
    {
        adsBtn.gameObject.SetActive(false);
        if (AdsYomob.Instance.IsReady(adsType))
        {
            AdsYomob.Instance.ShowAd(adsType);
        }
    }

    /// <summary>
    /// Only the Closed state reports an outcome. newRound means the result is still to come, so it
    /// waits for it; every other non-rewarded result counts as no reward.
    /// </summary>
    void OnAdsStateChange(AdsState state, AdsResult result)
    {
        if (state == AdsState.Closed)
        {
            switch (result)
            {
                case AdsResult.Rewarded:
                    OnAdsRewarded();
                    break;

                case AdsResult.newRound:
                    break;

                default:
                    OnNoReward();
                    break;
            }
        }
    }
    void OnAdsRewarded()
    {
        AppsFlyer.trackRichEvent("event_get_reward", new Dictionary<string, string>() { { "type", adsType.ToString() } });
        if (rewardInterface != null)
        {
            rewardInterface.OnAdsReward();
        }
    }
    void OnNoReward()
    {
        if (rewardInterface != null)
        {
            rewardInterface.OnNoReward();
        }
    }

}
