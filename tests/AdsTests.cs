/*
 * Drives AdsManager inside the scene that SceneTest loads, raising SDK callbacks by hand where
 * needed, then checks the tuples in RenveVanHelper.Tracked, the analytics events, the tips and the
 * played sounds. All of these are cleared before each test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static RenveVanHelper;

public class AdsTests : SceneTest
{
    private static bool ShowInsert()
    {
        return AdsManager.ShowInsertAds(AdsManager.EInserType.GameSuccess);
    }

    private static bool ShowReward(System.Action<bool> onClose, System.Action onOpenMsg)
    {
        return AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.KeyGet, null, onClose, onOpenMsg, null);
    }

    [Fact]
    public void InterstitialShowsAndCallsBackOnce()
    {
        // Level 5 gets past the level gate, which refuses level 4 in the next test.
        GameData.SetLevelIndex(5);
        int starts = 0, closes = 0;
        Assert.True(AdsManager.ShowInsertAds(AdsManager.EInserType.GameFail, () => starts++, () => closes++));
        // The test raises start and stop itself and expects each callback once. GameFail is
        // tracked as source 7, with action 1 at start and 2 at stop.
        WJUtils.onInterstitialStart();
        WJUtils.onInterstitialStop();
        Assert.Equal((1, 1), (starts, closes));
        Assert.Equal(("interstitial", 1, 7, ADS_FAILED.None), Tracked[0]);
        Assert.Equal(("interstitial", 2, 7, ADS_FAILED.None), Tracked[1]);
    }

    [Fact]
    public void InterstitialIsRefusedForNoAdsLowLevelCooldownAndOffline()
    {
        // The level gate and no-ads both refuse the show without tracking anything.
        GameData.SetLevelIndex(4);
        Assert.False(ShowInsert());
        GameData.SetLevelIndex(5);
        GameData.SetNoAds(true);
        Assert.False(ShowInsert());
        GameData.SetNoAds(false);
        Assert.Empty(Tracked);

        // With the cooldown set to 35 s by SceneTest, a show from 25 s ago still blocks, and
        // Cooldown is tracked.
        AdsManager.Time_Last_InsertAds = Time.realtimeSinceStartup - 25.0f;
        Assert.False(ShowInsert());
        Assert.Equal(ADS_FAILED.Cooldown, Tracked.Single().failed);
        // After a new AdsManager awakes under Amazon, the same 25 s gap is expected to pass, so
        // the cooldown follows the platform seen at Awake.
        GameSetting.AppPlatform = GameSetting.ePlatform.Amazon;
        new GameObject("AdsManager").AddComponent<AdsManager>();
        Assert.True(ShowInsert());

        Tracked.Clear();
        // A last show at -1000 s clears any cooldown, which leaves being offline as the only
        // cause; GameSuccess is tracked as source 5.
        AdsManager.Time_Last_InsertAds = -1000.0f;
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(ShowInsert());
        Assert.Equal(("interstitial", 3, 5, ADS_FAILED.NetworkNotReachable), Tracked.Single());
    }

    [Fact]
    public void RewardedVideoCountsTheViewAndRewards()
    {
        bool started = false;
        bool? rewarded = null;
        // The SDK plays synchronously, so start, close and the watch count are all done before
        // ShowRewardAds returns.
        Assert.True(AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.KeyGet, () => started = true, reward => rewarded = reward, null, null));
        Assert.True(started);
        Assert.True(rewarded);
        Assert.Equal(1, PlayerPrefs.GetInt("WatchVideoTimes"));
    }

    [Fact]
    public void RewardedVideoSkippedHandsFalse()
    {
        bool? rewarded = null;
        // A skipped video closes with 0, which should hand false to onClose and track UserCancel.
        WJUtils.RewardVideoWatched = false;
        Assert.True(ShowReward(reward => rewarded = reward, null));
        Assert.False(rewarded);
        Assert.Equal(ADS_FAILED.UserCancel, Tracked.Last().failed);
    }

    [Fact]
    public void RewardedVideoShowsATipOfflineOrWhenNotReady()
    {
        int messages = 0;
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(ShowReward(null, () => messages++));
        Assert.Equal("No network connection", Tip());

        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        WJUtils.RewardVideoReady = false;
        // A fresh scene gives a new canvas, so Tip reads the second message rather than the first
        // Text added.
        Scene.Load();
        Assert.False(ShowReward(null, () => messages++));
        Assert.Equal("The video is not ready yet", Tip());
        Assert.Equal(2, messages);
        Assert.Equal(new[] { ADS_FAILED.NetworkNotReachable, ADS_FAILED.NotReady }, Tracked.Select(t => t.failed));
    }

    [Fact]
    public void FeedListTakesTheBannersPlaceAtTheCrossPromoRect()
    {
        GameManager.Instance.ShowBannerAds();
        AdsManager.ShowFeedList(AdsManager.ModooAdsSource.WinOver);
        CrossPromoView view = CrossPromoView._instance;
        Assert.False(WJUtils.BannerShown);
        Assert.True(view.IsShown);
        // Position 540/1080 = 0.5 and 480/1920 = 0.25 in the viewport; the size 600x200 is scaled
        // by 1.5 to 900x300.
        Assert.Equal((0.5f, 0.25f, 900.0f, 300.0f), (view.X, view.Y, view.Width, view.Height));
        Assert.Equal(("native", 1, 1, ADS_FAILED.None), Tracked.Single());

        AdsManager.HideFeedList();
        Assert.True(WJUtils.BannerShown);
        Assert.False(view.IsShown);
    }

    [Fact]
    public void FeedListShowsNothingOffline()
    {
        // Offline, the banner stays up, the view stays hidden, and FailOver is tracked as source
        // 2.
        GameManager.Instance.ShowBannerAds();
        Application.internetReachability = NetworkReachability.NotReachable;
        AdsManager.ShowFeedList(AdsManager.ModooAdsSource.FailOver);
        Assert.True(WJUtils.BannerShown);
        Assert.False(CrossPromoView._instance.IsShown);
        Assert.Equal(("native", 3, 2, ADS_FAILED.NetworkNotReachable), Tracked.Single());
    }

    [Fact]
    public void AdClicksAreTrackedByKind()
    {
        // Five click codes give four tracked kinds, all with action 4, and only the first three
        // also send a click event.
        foreach (int action in new[] { 1, 2, 3, 4, 6 })
        {
            WJUtils.onAdsClick(action);
        }
        Assert.Equal(new[] { "banner", "interstitial", "rewardedVideo", "native" }, Tracked.Select(t => t.adsName));
        Assert.All(Tracked, t => Assert.Equal(4, t.action));
        Assert.Equal(new[] { "click banner", "click inter", "click rewarded" }, EventTrackingHelper.Events);
    }

    [Fact]
    public void ButtonClickPlaysTheSoundWhileSoundIsOn()
    {
        button.onClick.Invoke();
        // Voice at 0 turns GetVoice false, so the second click should play nothing.
        PlayerPrefs.SetInt("Voice", 0);
        button.onClick.Invoke();
        Assert.Equal(new[] { "SFX/button" }, AudioSource.Played);
    }
}
