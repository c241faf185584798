// Stand-in for the WJUtils ad SDK (interstitials, rewarded videos, banner, consent, device id),
// which is not rebuilt here: it shows no ads, it raises the callbacks an ad would raise.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WJUtils
{
    public static Action onInterstitialStart;
    public static Action onInterstitialStop;
    public static Action<string, int> OnGetFreeRewardVideoStart;
    public static Action<string, int> OnGetFreeRewardVideoClose;
    public static Action<int> onAdsClick;
    public static Action OnFeedListStart;
    public static Action OnFeedListStop;

    // Set by the host or a test to play an SDK with no video loaded, or a player who skips it.
    public static bool RewardVideoReady = true;
    public static bool RewardVideoWatched = true;
    public static HashSet<string> Unlocked = new HashSet<string>();
    public static bool AdsConsent = true;
    public static bool BannerShown = false;
    public static string DeviceUID = Guid.NewGuid().ToString("N");

    public static bool IsGetFreeRewardVideoReady(bool option)
    {
        return RewardVideoReady;
    }

    // Raises the start, unlocks the key when the video is watched to its end, then the close.
    public static void PlayGetFreeRewardVideo(string getFreeLockKey, bool option)
    {
        Debug.Log("WJUtils: rewarded video " + getFreeLockKey);
        OnGetFreeRewardVideoStart?.Invoke(getFreeLockKey, 0);
        if (RewardVideoWatched)
        {
            Unlocked.Add(getFreeLockKey);
        }
        OnGetFreeRewardVideoClose?.Invoke(getFreeLockKey, RewardVideoWatched ? 1 : 0);
    }

    public static bool IsGetFreeUnlocked(string getFreeLockKey)
    {
        return Unlocked.Contains(getFreeLockKey);
    }

    public static void ShowInterstitial()
    {
        Debug.Log("WJUtils: interstitial");
        onInterstitialStart?.Invoke();
        onInterstitialStop?.Invoke();
    }

    public static void ShowBanner()
    {
        Debug.Log("WJUtils: banner shown");
        BannerShown = true;
    }

    public static void HideBanner()
    {
        Debug.Log("WJUtils: banner hidden");
        BannerShown = false;
    }

    public static void setGDPRAdsConsent(bool consent)
    {
        Debug.Log("WJUtils: ads consent " + consent);
        AdsConsent = consent;
    }

    public static string GetDeviceUID()
    {
        return DeviceUID;
    }
}
