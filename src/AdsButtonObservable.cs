/*
 * Publishes each finished rewarded ad's outcome as true (rewarded) or false on an observable
 * instead of calling a callback. The button's visibility is set once in Start and is not hidden on
 * click.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;



public class AdsButtonObservable : MonoBehaviour
{
  public Button adsBtn;
  public AdsType adsType;
  private Subject<bool> rewardSignal = new Subject<bool>();
  void Start()
  {
    if (AdsYomob.Instance != null)
    {
      adsBtn.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(1)).Subscribe(_ => OnAds()).AddTo(this);
      AdsYomob.Instance.stateSubject.CombineLatest(AdsYomob.Instance.resultSubject, Tuple.Create)
      .Where(_ => AdsYomob.Instance.IsCurrent(adsType)).Subscribe(t => OnAdsStateChange(t.Item1, t.Item2)).AddTo(this);
      adsBtn.gameObject.SetActive(AdsYomob.Instance.IsReady(adsType));
    }
  }
  public IObservable<bool> OnAdsClickRewardObservable()
  {
    // AsObservable hides the Subject, so callers can subscribe but cannot push values.
    return this.rewardSignal.AsObservable();
  }
  void OnAds()
  {
    if (AdsYomob.Instance.IsReady(adsType))
    {
      AdsYomob.Instance.ShowAd(adsType);
    }
  }

  /// <summary>
  /// Reacts only to Closed with this round's result (not newRound); the result decides the signalled value.
  /// </summary>
  void OnAdsStateChange(AdsState state, AdsResult result)
  {
    if (state == AdsState.Closed && result != AdsResult.newRound)
    {
      this.rewardSignal.OnNext(result == AdsResult.Rewarded);
    }
  }


}
