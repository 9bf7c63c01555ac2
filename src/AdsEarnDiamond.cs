/*
 * Ad reward asset: on reward it copies pointValue into earnValue and adds that amount to the saved
 * diamonds; no reward does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AdsEarnDiamond", menuName = "Ads/AdsEarnDiamond")]
public class AdsEarnDiamond : IAdsReward
{
    public IntValue earnValue;
    public IntValue pointValue;

    public override void OnAdsReward()
    {
        earnValue.prop.Value = pointValue.prop.Value;
        DataStore.Instance.SaveDiamond(pointValue.prop.Value);
    }

    public override void OnNoReward()
    {
        
    }
}
