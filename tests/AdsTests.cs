/*
 * Drives the ad flow by calling the TGSDK callbacks directly, in fixed orders, instead of showing
 * real ads. Each test works against the AdsYomob made in the constructor, together with buttons
 * wired to reward receivers. The tests check rewards, emitted states, button visibility and the
 * ids chosen per platform.
 */
using System.Collections.Generic;
using Together;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests : World
{
    /// <summary>
    /// Records each reward callback in arrival order, so a test can check both which callbacks came
    /// and how many.
    /// </summary>
    class RecordedReward : IAdsReward
    {
        public readonly List<string> calls = new List<string>();
        public override void OnAdsReward() => calls.Add("reward");
        public override void OnNoReward() => calls.Add("none");
    }

    /// <summary>
    /// xUnit builds a new class instance for each test, so every test gets its own backend.
    /// </summary>
    readonly AdsYomob yomob;

    /// <summary>
    /// The ten frames run before any test body, and the first test expects an earnDiamond ad to be
    /// ready by then.
    /// </summary>
    public AdsTests()
    {
        yomob = Make<AdsYomob>();
        Frames(10);
    }

    /// <summary>
    /// The button, type and receiver are assigned inside Make's setup, before the single frame lets
    /// the button start. The type defaults to earnDiamond.
    /// </summary>
    static AdsButton Button(IAdsReward reward, AdsType type = AdsType.earnDiamond)
    {
        var button = Make<AdsButton>(b =>
        {
            b.adsBtn = new GameObject("button").AddComponent<Button>();
            b.adsType = type;
            b.rewardInterface = reward;
        });
        Frames(1);
        return button;
    }

    /// <summary>
    /// Show, reward-failed, close: the callback order the tests treat as a skipped ad.
    /// </summary>
    static void SkippedAd()
    {
        TGSDK.AdShowSuccessCallback("scene");
        TGSDK.AdRewardFailedCallback("scene");
        TGSDK.AdCloseCallback("scene");
    }

    /// <summary>
    /// The reward arrives after the close, and the receiver is still expected to get it.
    /// </summary>
    static void RewardAfterClose()
    {
        TGSDK.AdShowSuccessCallback("scene");
        TGSDK.AdCloseCallback("scene");
        TGSDK.AdRewardSuccessCallback("scene");
    }

    /// <summary>
    /// The diamond count starts at 5 and one ad is worth 20 points. The second click must add
    /// nothing, so the total is 25 rather than 45, the earn value records 20, and the button ends
    /// hidden.
    /// </summary>
    [Fact]
    public void A_click_on_a_ready_ad_ends_in_diamonds()
    {
        DataStore.LoadFromJSONorDefault(Template(diamond: 5));
        var reward = Asset<AdsEarnDiamond>();
        reward.earnValue = Int(0);
        reward.pointValue = Int(20);
        var button = Button(reward);
        Assert.True(yomob.IsReady(AdsType.earnDiamond));

        button.adsBtn.onClick.Invoke();
        button.adsBtn.onClick.Invoke();
        Assert.Equal(25, DataStore.Instance.diamond.Value);
        Assert.Equal(20, reward.earnValue.prop.Value);
        Assert.False(button.adsBtn.gameObject.activeSelf);
    }

    /// <summary>
    /// ShowAd(None) emits no state but still marks None as current. ShowAd1 then yields Opened,
    /// Started, Closed and leaves end as the current type.
    /// </summary>
    [Fact]
    public void An_ad_that_could_not_show_sends_no_state()
    {
        var states = new List<AdsState>();
        yomob.stateSubject.Subscribe(states.Add);
        yomob.ShowAd(AdsType.None);
        Assert.Empty(states);
        Assert.True(yomob.IsCurrent(AdsType.None));

        Make<TestAds>().ShowAd1();
        Assert.Equal(new[] { AdsState.Opened, AdsState.Started, AdsState.Closed }, states);
        Assert.True(yomob.IsCurrent(AdsType.end));
    }

    /// <summary>
    /// Callbacks reach the receiver only while the current type matches the button's type. Under
    /// relive nothing is recorded; under earnDiamond a skip gives "none" and a late reward then
    /// adds "reward".
    /// </summary>
    [Fact]
    public void A_skipped_ad_gives_no_reward_and_only_the_current_type_is_handled()
    {
        var reward = new RecordedReward();
        Button(reward);
        yomob.currentAdsType = AdsType.relive;
        SkippedAd();
        Assert.Empty(reward.calls);

        yomob.currentAdsType = AdsType.earnDiamond;
        SkippedAd();
        Assert.Equal(new[] { "none" }, reward.calls);
        RewardAfterClose();
        Assert.Equal(new[] { "none", "reward" }, reward.calls);
    }

    /// <summary>
    /// A click, a skipped ad and a reward after close give exactly three signals, in this order.
    /// </summary>
    [Fact]
    public void The_observable_button_signals_once_per_closed_ad()
    {
        var button = Make<AdsButtonObservable>(b =>
        {
            b.adsBtn = new GameObject("button").AddComponent<Button>();
            b.adsType = AdsType.relive;
        });
        Frames(1);
        var signals = new List<bool>();
        button.OnAdsClickRewardObservable().Subscribe(signals.Add);

        button.adsBtn.onClick.Invoke();
        SkippedAd();
        RewardAfterClose();
        Assert.Equal(new[] { true, false, true }, signals);
    }

    /// <summary>
    /// The platform is switched to iPhone before a second AdsYomob is made. The log must then show
    /// the iOS app id at initialisation and the iOS end-scene id for the test view.
    /// </summary>
    [Fact]
    public void On_iOS_the_iOS_app_and_scene_ids_are_used()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        var log = Log(() =>
        {
            Make<AdsYomob>();
            Frames(10);
            yomob.ShowTestView(AdsType.end);
        });
        Assert.Contains("TGSDK Initialize YOUR_IOS_APP_ID", log);
        Assert.Contains("TGSDK ShowTestView YOUR_IOS_END_SCENE_ID", log);
    }

    /// <summary>
    /// A button for None stays hidden after Init. A button for end is shown by Init even though it
    /// was deactivated first.
    /// </summary>
    [Fact]
    public void Init_shows_the_button_only_when_an_ad_is_ready()
    {
        var none = Button(null, AdsType.None);
        none.Init();
        Assert.False(none.adsBtn.gameObject.activeSelf);
        var ready = Button(null, AdsType.end);
        ready.adsBtn.gameObject.SetActive(false);
        ready.Init();
        Assert.True(ready.adsBtn.gameObject.activeSelf);
    }
}
