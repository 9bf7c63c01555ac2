/*
 * Abstract ScriptableObject asset with hooks for a rewarded and an unrewarded ad outcome.
 */
using UnityEngine;

public abstract class IAdsReward : ScriptableObject
{
    public abstract void OnAdsReward();
    public abstract void OnNoReward();
}
