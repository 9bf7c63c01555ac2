// Stand-in for the TGSDK ad SDK: no network and no real ads. Initialize and PreloadAd succeed at
// once, and ShowAd plays an ad as a viewer who watched it to the end would, calling back in order.
using System;
using UnityEngine;

namespace Together
{
    public enum TGPayingUser { TGSmallPaymentUser }

    public static class TGSDK
    {
        public static Action<string> SDKInitFinishedCallback, PreloadAdSuccessCallback, PreloadAdFailedCallback,
            CPAdLoadedCallback, VideoAdLoadedCallback, AdShowSuccessCallback, AdShowFailedCallback, AdCompleteCallback,
            AdCloseCallback, AdClickCallback, AdRewardSuccessCallback, AdRewardFailedCallback;

        static bool preloaded;

        public static void Initialize(string appId)
        {
            Debug.Log("TGSDK Initialize " + appId);
            SDKInitFinishedCallback?.Invoke(appId);
        }

        public static void PreloadAd()
        {
            preloaded = true;
            PreloadAdSuccessCallback?.Invoke("all scenes");
        }

        public static bool CouldShowAd(string sceneId) => preloaded && !string.IsNullOrEmpty(sceneId);

        public static void ShowAd(string sceneId)
        {
            if (!CouldShowAd(sceneId))
            {
                AdShowFailedCallback?.Invoke(sceneId);
                return;
            }
            AdShowSuccessCallback?.Invoke(sceneId);
            AdCompleteCallback?.Invoke(sceneId);
            AdRewardSuccessCallback?.Invoke(sceneId);
            AdCloseCallback?.Invoke(sceneId);
        }

        public static void ShowTestView(string sceneId) => Debug.Log("TGSDK ShowTestView " + sceneId);

        public static void TagPayingUser(TGPayingUser user, string currency, float amount, float amount2) =>
            Debug.Log($"TGSDK TagPayingUser {user} {currency} {amount} {amount2}");
    }
}
