/*
 * Routes ad SDK events from WJUtils back to the game and reports every request, start, finish,
 * failure and click through RenveVanHelper.TrackADS. The static Show methods check whether an ad
 * may run, store the placement and the caller's handlers in static fields, and then ask the SDK to
 * play. The SDK callbacks subscribed in Awake read those stored placements when reporting, invoke
 * the handlers, and clear them so each one fires once. Because the fields are shared and static,
 * only the most recent request of each ad kind is remembered.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {

    /// <summary>
    /// The int values are passed to TrackADS as the action code, so renumbering a member changes
    /// the reported data.
    /// </summary>
    public enum EActionType
    {
        Play = 1,//或者请求成功
        Finish = 2,
        Fail = 3,
        Click = 4,
    }
    /// <summary>
    /// Member names leave this class as strings through ToString(), so renaming one changes the ad
    /// type that is reported.
    /// </summary>
    public enum EAdsType
    {
        interstitial = 0,
        rewardedVideo = 1,
        banner = 2,
        native = 3,
    }
    /// <summary>
    /// The int value is reported as the placement, and the name is passed to
    /// PlayGetFreeRewardVideo, so both values are visible outside this class.
    /// </summary>
    public enum ERewardVideoType
    {
        InGameSkip = 1,
        FailSkip = 2,
        ShopDiamond = 3,
        OverDoubleDiamond = 4,//过关双倍领取钻石
        OverOpenChest = 5,
        OverTurntable = 6,
        TurntableTurnMore = 7,
        SmalLevelRevive = 8,
        KeyGet = 9,
        LoginDouble = 10,
        LoginVideoGet = 11,
        OverThemeGet = 12,
        UIThemeGet = 13,
    }

    public static bool ShowAdsOnSceneLoaded = false;
    /// <summary>
    /// Holds the placement from the last ShowInsertAds call that got past the no-ads and level
    /// checks; the start, close and interstitial-click callbacks report it.
    /// </summary>
    private static EInserType m_InsertType;
    /// <summary>
    /// Minimum number of seconds between interstitials, measured with realtimeSinceStartup; Awake
    /// lowers it to 20 on every platform except Google.
    /// </summary>
    private static float ADS_CD_INSERT = 35.0f;
    private static float ADS_CD_INSERT_BACK = 300.0f;

    /// <summary>
    /// Stamped at both the start and the close of an interstitial, so the cooldown counts from the
    /// later of the two. Example on Google: closed at t=100, a request at t=130 is refused (30 &lt;
    /// 35) and one at t=136 goes ahead.
    /// </summary>
    public static float Time_Last_InsertAds = 0;

    private static ERewardVideoType m_RewardVideoType;
    /// <summary>
    /// These handlers are one-shot: each callback below calls its handler once, then sets it to
    /// null.
    /// </summary>
    private static System.Action RewardStartHandle;
    private static System.Action<bool> RewardCloseHandle;
    private static System.Action InsertStartHandle;
    private static System.Action InsertCloseHandle;

    void Awake()
    {
        // The instance handlers below receive SDK events only after this subscription runs.
        WJUtils.onInterstitialStart += OnInserAdsStart;
        WJUtils.onInterstitialStop += OnInserAdsClose;
        WJUtils.OnGetFreeRewardVideoStart += OnRewardAdsStart;
        WJUtils.OnGetFreeRewardVideoClose += OnRewardAdsClose;
        WJUtils.onAdsClick += OnAdsClick;
        WJUtils.OnFeedListStart += OnFeedListStart;
        WJUtils.OnFeedListStop += OnFeedListStop;

        if(GameSetting.AppPlatform != GameSetting.ePlatform.Google)
        {
            ADS_CD_INSERT = 20.0f;
        }
    }

    public enum EInserType 
    {
        GameReplay = 2,
        GameSuccess = 5,
        InGameReturn = 6,
        GameFail = 7,
    }

    /// <summary>
    /// Returns true only when the request was handed to Common.ShowInterstitial. Players who bought
    /// no-ads, and players whose level index is below 5, are never shown one.
    /// </summary>
    public static bool ShowInsertAds(EInserType type, System.Action onInsertStart = null, System.Action onInsertClose = null)
    {
        if(GameData.GetNoAds())
        {
            return false;
        }

        if(GameData.GetLevelIndex() < 5)
        {
            return false;
        }

        // The handlers are stored before the cooldown and network checks, so a refused call still
        // replaces the handlers from the previous request.
        m_InsertType = type;
        InsertStartHandle = onInsertStart;
        InsertCloseHandle = onInsertClose;

        //cd 避免成交事件重复上报
        if(Time.realtimeSinceStartup - Time_Last_InsertAds < ADS_CD_INSERT && GameData.GetGDPR_ADS() && GameData.GetGDPR_Analytics())
        {
            // The cooldown refuses a request only while both GDPR ads and analytics consent are on
            // (both default to on). If either consent is withdrawn, this check is skipped.
            RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)m_InsertType, RenveVanHelper.ADS_FAILED.Cooldown);
            return false;
        }

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)m_InsertType, RenveVanHelper.ADS_FAILED.NetworkNotReachable);
            return false;
        }

        Debug.Log("$$$$$===ShowInsertAds= "+m_InsertType+"==="+Time.realtimeSinceStartup+"==Time_Last_InsertAds="+Time_Last_InsertAds);

        // True is returned as soon as the SDK is asked; the Play event is tracked later, in
        // OnInserAdsStart, when the SDK reports the start.
        Common.ShowInterstitial();
        return true;
    }

    /// <summary>
    /// Returns true only when a video was ready and playback was requested. On both failure paths
    /// onOpenMsg runs first, then a localized floating tip is shown and the failure reason is
    /// tracked.
    /// </summary>
    public static bool ShowRewardAds(ERewardVideoType type, System.Action onRewardStart, System.Action<bool> onRewardClose, System.Action onOpenMsg, System.Action onCoseMsg)
    {
        m_RewardVideoType = type;
        RewardStartHandle = onRewardStart;
        RewardCloseHandle = onRewardClose;

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (onOpenMsg != null)
            {
                onOpenMsg();
            }
            UIManager.Instance.CreatFloatingTips(LocalizationSetting.Instance.GetString("1030"));
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.NetworkNotReachable);
        }
        else
        {
            if (WJUtils.IsGetFreeRewardVideoReady(false))
            {
                // The placement name goes to the SDK as a string identifier. The outcome arrives
                // later through OnRewardAdsStart and OnRewardAdsClose, not through this return
                // value.
                WJUtils.PlayGetFreeRewardVideo(type.ToString(), true);
                return true;
            }
            else
            {
                if (onOpenMsg != null)
                {
                    onOpenMsg();
                }
                UIManager.Instance.CreatFloatingTips(LocalizationSetting.Instance.GetString("1032"));
                RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.NotReady);
            }
        }
        return false;
        //广告回调结果放在外层进行控制 
        //onRewardStart在成功起播后回调
        //onRewardClose在广告播放完毕进行回调 true为奖励
    }

    void OnInserAdsStart()
    {
        RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Play, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
        Debug.Log("$$$$$===OnInserAdsStart= "+m_InsertType+"==="+Time.realtimeSinceStartup + "==Time_Last_InsertAds=" + Time_Last_InsertAds);
        if (InsertStartHandle != null)
        {
            InsertStartHandle();
        }
        InsertStartHandle = null;
        // This stamp makes the cooldown count from the moment the ad starts, even if no close
        // event follows.
        Time_Last_InsertAds = Time.realtimeSinceStartup;
    }

    void OnInserAdsClose()
    {
        RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Finish, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
        Debug.Log("$$$$$===OnInserAdsClose= "+m_InsertType+"==="+Time.realtimeSinceStartup + "==Time_Last_InsertAds=" + Time_Last_InsertAds);
        if (InsertCloseHandle != null)
        {
            InsertCloseHandle();
        }
        InsertCloseHandle = null;
        Time_Last_InsertAds = Time.realtimeSinceStartup;
    }

    void OnRewardAdsStart(string getFreeLockKey, int rewarded)
    {
        RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Play, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
        // Each rewarded start advances the persisted watch counter that drives the one-time 3, 5
        // and 7 view milestone events.
        GameData.Track_AF_WatchVideoTimes();

        if(RewardStartHandle != null)
        {
            RewardStartHandle();
        }
        RewardStartHandle = null;
        Debug.Log("$$$$$===OnRewardAdsStart: "+Time.realtimeSinceStartup+ "==="+Time_Last_InsertAds);

    }

    void OnRewardAdsClose(string getFreeLockKey, int rewarded)
    {
        // The reward is decided by asking the SDK whether the returned key is unlocked; the
        // rewarded int parameter is not consulted. A close without unlock is reported as a user
        // cancel.
        bool reward = WJUtils.IsGetFreeUnlocked(getFreeLockKey);
        if(reward)
        {
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Finish, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
        }
        else
        {
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.UserCancel);
        }
        if (RewardCloseHandle != null)
        {
            RewardCloseHandle(reward);
        }
        Debug.Log("$$$$$===OnRewardAdsClose: " + getFreeLockKey +"===" + WJUtils.IsGetFreeUnlocked(getFreeLockKey)+Time.realtimeSinceStartup + "==="+Time_Last_InsertAds);
        RewardCloseHandle = null;

    }

    public enum ModooAdsSource
    {
        WinOver = 1,// 胜利
        FailOver = 2,// 失败
        SettingWin = 3,// 设置
    }
    /// <summary>
    /// Placement of the last ShowFeedList call; OnFeedListStart and native clicks report it.
    /// </summary>
    private static ModooAdsSource m_ModooAdsSource;

    //加载条横幅
    public static void ShowFeedList(ModooAdsSource source)
    {
        // The source is stored before the network check, so an offline call still changes the
        // placement that later native events report.
        m_ModooAdsSource = source;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            RenveVanHelper.TrackADS(EAdsType.native.ToString(), (int)EActionType.Fail, (int)m_ModooAdsSource, RenveVanHelper.ADS_FAILED.NetworkNotReachable);
            return;
        }
        // The banner is hidden before the native view appears; HideFeedList restores it.
        GameManager.Instance.HideBannerAds();
        // The rect size is converted to screen pixels: a 600x200 rect on a canvas with scaleFactor
        // 1.5 gives 900x300.
        float width = UIManager.Instance.m_CrossPromoView_Modoo.sizeDelta.x * UIManager.Instance.m_Canvas.scaleFactor;
        float height = UIManager.Instance.m_CrossPromoView_Modoo.sizeDelta.y * UIManager.Instance.m_Canvas.scaleFactor;
        // The position is converted to viewport coordinates (0 to 1 on each axis) before being
        // passed to CrossPromoView.
        Vector3 viewPortPos = UIManager.Instance.m_Camera.WorldToViewportPoint(UIManager.Instance.m_CrossPromoView_Modoo.position);
        CrossPromoView._instance.Show(viewPortPos.x, viewPortPos.y, width, height);
    }

    public static void HideFeedList()
    {
        GameManager.Instance.ShowBannerAds();
        CrossPromoView._instance.Hide(true);
    }

    void OnAdsClick(int action)
    {
        Debug.Log("$$$$$===OnAdsClick: " + action);
        if (action == 1)
        {
            // Banner clicks are sent with source 1, since no banner placement is tracked.
            RenveVanHelper.TrackADS(EAdsType.banner.ToString(), (int)EActionType.Click, 1, RenveVanHelper.ADS_FAILED.None);
            EventTrackingHelper.TrackEvent("click banner");
        }
        else if (action == 2)
        {
            RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Click, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
            EventTrackingHelper.TrackEvent("click inter");
        }
        else if (action == 3)
        {
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Click, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
            EventTrackingHelper.TrackEvent("click rewarded");
        }
        else if (action == 6)//feedlist
        {
            RenveVanHelper.TrackADS(EAdsType.native.ToString(), (int)EActionType.Click, (int)m_ModooAdsSource, RenveVanHelper.ADS_FAILED.None);
        }
    }

    void OnFeedListStart()
    {
        RenveVanHelper.TrackADS(EAdsType.native.ToString(), (int)EActionType.Play, (int)m_ModooAdsSource, RenveVanHelper.ADS_FAILED.None);
    }

    void OnFeedListStop()
    {
    }
}
