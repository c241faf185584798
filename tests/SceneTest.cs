/*
 * Base for the scene tests: xUnit builds a new instance for each test, so this constructor resets
 * every static that the engine, SDKs and game code share, then loads the example scene. Parallel
 * runs are turned off because all tests share these statics.
 */
using System.Reflection;
using TORVILOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Clears the engine's and the SDKs' static state, then loads the example's scene. </summary>
public abstract class SceneTest
{
    protected Button button;

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AudioSource.Played.Clear();
        // Clearing the callbacks keeps handlers attached by an earlier test's scene from firing
        // again.
        WJUtils.onInterstitialStart = null;
        WJUtils.onInterstitialStop = null;
        WJUtils.OnGetFreeRewardVideoStart = null;
        WJUtils.OnGetFreeRewardVideoClose = null;
        WJUtils.onAdsClick = null;
        WJUtils.OnFeedListStart = null;
        WJUtils.OnFeedListStop = null;
        WJUtils.RewardVideoReady = true;
        WJUtils.RewardVideoWatched = true;
        WJUtils.Unlocked.Clear();
        WJUtils.AdsConsent = true;
        WJUtils.BannerShown = false;
        RenveVanHelper.Tracked.Clear();
        EventTrackingHelper.Events.Clear();
        AppsFlyerEventHelper.TrackingStopped = false;
        GameSetting.AppPlatform = GameSetting.ePlatform.Google;
        GameSetting.IsAuditPackage = false;
        SettingReader.ScriptableObject.Language = SystemLanguage.English;
        GameData.OnCoinUpdate = null;
        // Puts the last interstitial far in the past so that no test starts in cooldown.
        AdsManager.Time_Last_InsertAds = -1000.0f;
        // The private cooldown is set to 35 s, which the 25 s gap in AdsTests relies on.
        typeof(AdsManager).GetField("ADS_CD_INSERT", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 35.0f);
        button = Scene.Load();
    }

    /// <summary>
    /// Reads the first Text on the current UIManager's canvas, so only the first tip per loaded
    /// scene is visible here.
    /// </summary>
    protected static string Tip()
    {
        return UIManager.Instance.m_Canvas.GetComponent<Text>().text;
    }
}
