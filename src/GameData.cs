/*
 * Keeps the player's persistent state in PlayerPrefs behind static getters and setters: coins,
 * level progress, login days, settings, GDPR consent, skins, themes, keys and the A/B test group.
 * Every setter calls PlayerPrefs.Save right away. Some setters have side effects: SetCoin raises
 * OnCoinUpdate, SetLevelIndex only moves forward and fires level milestones, and SetSkinOwn bumps
 * the data version. The tracking methods send each analytics milestone once by storing a flag per
 * milestone. InitABType must run before ABGameType or Version_ABTest is read, because it derives
 * both from stored flags and the device UID.
 */
using UnityEngine;
using DG.Tweening;
using TORVILOR;
using System;

public class GameData {

	private const string KEY_DATA_VERSION = "DataVersion";
	private const string KEY_NEW_GUIDE = "NewGuide";
	private const string KEY_FIRST_LOGIN_DATE = "FirstLoginDate";
	private const string KEY_SCORE = "Score";
	private const string KEY_VIBRATE = "Vibrate";
	private const string KEY_LOGIN_DAYS = "LoginDays";
	private const string KEY_LOGIN_DATE = "LoginDate";
	private const string KEY_PLAYER_NAME = "PlayerName";
    private const string KEY_COIN = "Coin";
    private const string KEY_NO_ADS = "NoAds";
    private const string KEY_TOTAL_PLAY_TIMES = "TotalPlayTimes";
	private const string KEY_LOGIN_AWARD_GET = "LoginAwardGET";
	private const string KEY_LOGIN_AWARD_INDEX = "LoginAwardIndex";
	private const string KEY_LEVEL_INDEX = "LevelIndex";
    private const string KEY_LEVEL_DATA = "LevelData";
    private const string KEY_LEVEL_LAST_PLAY = "LevelLastPlay";
    private const string KEY_SKIN_USE = "SkinUse";
    private const string KEY_SKIN_OWNED = "SkinOwn";
    private const string KEY_THEME_DATA = "ThemeData";
    private const string KEY_THEME_USE = "ThemeUse";
    private const string KEY_OWN_KEY = "OwnKey"; 
    private const string KEY_TURNTABLE_PLAYED = "TurntablePlayed"; 
    private const string KEY_WATCH_VIDEO_TIMES = "WatchVideoTimes"; 
    private const string KEY_MT_BACKGROUND_PLAY = "MT_BackgroundPlay";

    public static System.Action<int, Vector3> OnExpUpdate;//创建获得飞行物

    #region GDPR(start)
    private const string KEY_GDPR_EU_USER = "GDPR_EUUser";
    private const string KEY_GDPR_VERIFY = "GDPR_Verify";
    private const string KEY_GDPR_ANALYTICS = "GDPR_ANALYTICS";
    private const string KEY_GDPR_ADS = "GDPR_ADS";

    public static void SetGDPR_EUUser(int type)
    {
        PlayerPrefs.SetInt(KEY_GDPR_EU_USER, type);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_EUUser()
    {
        // Only a stored 1 counts as an EU user; any other int reads as false.
        return PlayerPrefs.GetInt(KEY_GDPR_EU_USER, 0) == 1;
    }

    public static void SetGDPR_Verify(bool verify)
    {
        PlayerPrefs.SetInt(KEY_GDPR_VERIFY, verify ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_Verify()
    {
        return PlayerPrefs.GetInt(KEY_GDPR_VERIFY, 0) == 1;
    }

    public static void SetGDPR_Analytics(bool allow)
    {
        PlayerPrefs.SetInt(KEY_GDPR_ANALYTICS, allow ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_Analytics()
    {
        // Defaults to 1, so analytics consent counts as granted until it is explicitly withdrawn;
        // GetGDPR_ADS behaves the same way.
        return PlayerPrefs.GetInt(KEY_GDPR_ANALYTICS, 1) == 1;
    }

    public static void SetGDPR_ADS(bool allow)
    {
        PlayerPrefs.SetInt(KEY_GDPR_ADS, allow ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetGDPR_ADS()
    {
        return PlayerPrefs.GetInt(KEY_GDPR_ADS, 1) == 1;
    }

    /// <summary>
    /// Does nothing for non-EU users. For EU users it stops AppsFlyer tracking when analytics
    /// consent is off and always passes the current ads consent to the ad SDK.
    /// </summary>
    public static void InitGDPRState()
    {
        if(!GetGDPR_EUUser()){
            return;
        }
        if (!GetGDPR_Analytics())
        {
            AppsFlyerEventHelper.StopTracking();
        }
        WJUtils.setGDPRAdsConsent(GetGDPR_ADS());
    }
    #endregion GDPR(end)



	public static void SetPlayerName(string name)
	{
		PlayerPrefs.SetString(KEY_PLAYER_NAME, name);
		PlayerPrefs.Save();
	}

	public static string GetPlayerName()
	{
        // A stored name wins; until one is saved, the default follows the configured language,
        // using the Chinese default for Chinese and ChineseSimplified.
        return PlayerPrefs.GetString(KEY_PLAYER_NAME, (SettingReader.ScriptableObject.Language == SystemLanguage.Chinese || SettingReader.ScriptableObject.Language == SystemLanguage.ChineseSimplified) ?  "玩家": "Player");
	}

	public static void SetDataVersion(int? version = null)//version跟游戏关联，滚动修改
	{
		// With no argument the version increments, so a stored 4 becomes 5; an explicit value
		// overwrites it.
		PlayerPrefs.SetInt(KEY_DATA_VERSION, version.HasValue?version.Value:GetDataVersion()+1);
		PlayerPrefs.Save();
	}

	public static int GetDataVersion()
	{
		return PlayerPrefs.GetInt(KEY_DATA_VERSION, 0);
	}


    public static void SetCoin(int num, Vector3? startPos, bool isAdd = true)
	{
        // With isAdd the amount is added to the stored total (a negative num spends), otherwise it
        // replaces the total. Example: 120 coins and SetCoin(-30, null) gives 90. Listeners
        // receive the new total.
        int realNum = isAdd ? GetCoin()+num : num;
		PlayerPrefs.SetInt(KEY_COIN, realNum);
		PlayerPrefs.Save();
        if (OnCoinUpdate != null)
        {
            OnCoinUpdate(realNum, startPos);
        }
	}

	public static int GetCoin()
	{
		return PlayerPrefs.GetInt(KEY_COIN, 0);
	}


    public static void SetNoAds(bool remove)
    {
        PlayerPrefs.SetInt(KEY_NO_ADS, remove ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetNoAds()
    {
        return PlayerPrefs.GetInt(KEY_NO_ADS, 0) == 1;
    }

    public static System.Action<int, Vector3?> OnCoinUpdate = null;//创建获得飞行物

	public static bool GetVibrate()
	{
		// Vibration is on until turned off.
		return PlayerPrefs.GetInt(KEY_VIBRATE, 1) == 1;
	}

	public static void SetVibrate(bool open)
	{
		PlayerPrefs.SetInt(KEY_VIBRATE, open ? 1 : 0);
		PlayerPrefs.Save();
	}
    /// <summary> 创始登录 </summary>
    public static void SetLogin()
    {
        // The date is written without zero padding, so GetLoginDate can split on '-' and parse
        // each part back.
        string today = string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        DateTime loginDate = GetLoginDate();
        // The first login date is written only once and is later used by Track_AF_Login to count
        // retention days.
        if (!PlayerPrefs.HasKey(KEY_FIRST_LOGIN_DATE))
        {
            PlayerPrefs.SetString(KEY_FIRST_LOGIN_DATE, today);
            PlayerPrefs.Save();
        }
        // A new day is detected when the year, month or day is larger than the stored one.
        // Example: stored month 5 day 20, now month 6 day 3 passes on the month. A new day resets
        // the award flag, adds one login day and stores today.
        if (DateTime.Now.Year > loginDate.Year || DateTime.Now.Month > loginDate.Month || DateTime.Now.Day > loginDate.Day)
        {
            SetLoginAwardGet(false);
            
			PlayerPrefs.SetInt(KEY_LOGIN_DAYS, GetLoginDays() + 1);
            PlayerPrefs.SetString(KEY_LOGIN_DATE, today);
            PlayerPrefs.Save();
        }
    }

    /// <summary> 获取上次登录时间 </summary>
    public static DateTime GetLoginDate()
    {
        // The default string parses as a date far in the past, so the first SetLogin call always
        // counts as a new day.
        string[] strArray = PlayerPrefs.GetString(KEY_LOGIN_DATE, "1970-1-1").Split('-');
        return new DateTime(int.Parse(strArray[0]), int.Parse(strArray[1]), int.Parse(strArray[2]));
    }

	/// <summary> 记录总登录次数 </summary>
	public static int GetLoginDays()
	{
		return PlayerPrefs.GetInt(KEY_LOGIN_DAYS, 0);
	}

    /// <summary> 创始登陆奖励 </summary>
    public static void SetLoginAwardIndex()
    {
        // Takes no argument: each call advances the award index by exactly one.
        PlayerPrefs.SetInt(KEY_LOGIN_AWARD_INDEX, GetLoginAwardIndex() + 1);
        PlayerPrefs.Save();
    }

    /// <summary> 创始登陆奖励 </summary>
    public static int GetLoginAwardIndex()
    {
        return PlayerPrefs.GetInt(KEY_LOGIN_AWARD_INDEX, 0);
    }

    /// <summary> 创始登陆奖励 </summary>
    public static void SetLoginAwardGet(bool isGet)
    {
        PlayerPrefs.SetInt(KEY_LOGIN_AWARD_GET, isGet ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary> 创始登陆奖励 </summary>
    public static bool GetLoginAwardGet()
    {
        // No default is given, so an unset key reads as 0, meaning not collected.
        return PlayerPrefs.GetInt(KEY_LOGIN_AWARD_GET) == 1;
    }

    /// <summary> 记录总游戏次数 </summary>
    public static void AddTotalPlayTimes()
    {
        PlayerPrefs.SetInt(KEY_TOTAL_PLAY_TIMES, GetTotalPlayTimes() + 1);
        PlayerPrefs.Save();
    }

    /// <summary> 记录总游戏次数 </summary>
    public static int GetTotalPlayTimes()
    {
        return PlayerPrefs.GetInt(KEY_TOTAL_PLAY_TIMES, 0);
    }

    /// <summary> 记录后台长时间游戏 </summary>
    public static void AddMTBackgroundPlay(bool reset = false)
    {
        // Passing reset stores 0; otherwise the counter increments by one.
        PlayerPrefs.SetInt(KEY_MT_BACKGROUND_PLAY, reset ? 0 : GetMTBackgroundPlay() + 1);
        PlayerPrefs.Save();
    }

    /// <summary> 记录后台长时间游戏 </summary>
    public static int GetMTBackgroundPlay()
    {
        return PlayerPrefs.GetInt(KEY_MT_BACKGROUND_PLAY, 0);
    }

    /// <summary> 完成新手教程 </summary>
    public static void SetNewGuideFinish()
    {
        PlayerPrefs.SetInt(KEY_NEW_GUIDE, 1);
        PlayerPrefs.Save();
    }

    /// <summary> 完成新手教程 </summary>
    public static bool GetNewGuideFinish()
    {
        return PlayerPrefs.GetInt(KEY_NEW_GUIDE, 0) == 1;
    }

    /// <summary> 设置关卡编号 通关编号 </summary>
    public static void SetLevelIndex(int index)
    {
        // The level index only moves forward. Example: stored 10, SetLevelIndex(8) is ignored and
        // SetLevelIndex(11) saves and checks milestones, so a milestone cannot fire twice through
        // a replay.
        if(index <= GetLevelIndex()){ return; }
        PlayerPrefs.SetInt(KEY_LEVEL_INDEX, index);
        PlayerPrefs.Save();
        Track_Level_Achieved();
    }

    /// <summary> 获取关卡编号 通关编号 </summary>
    public static int GetLevelIndex()
    {
        return PlayerPrefs.GetInt(KEY_LEVEL_INDEX, 0);
    }

    /// <summary> 设置关卡数据集 ：记录当前进度存储进入关卡数据 </summary>
    public static void SetLevelData(string json)
	{
		PlayerPrefs.SetString(KEY_LEVEL_DATA, json);
		PlayerPrefs.Save();
	}

	/// <summary> 获取关卡数据集 </summary>
	public static string GetLevelData()
	{
		return PlayerPrefs.GetString(KEY_LEVEL_DATA, string.Empty);
	}

    /// <summary> 设置上一次关卡 </summary>
    public static void SetLevelLastPlay(int index)
    {
        PlayerPrefs.SetInt(KEY_LEVEL_LAST_PLAY, index);
        PlayerPrefs.Save();
    }

    /// <summary> 获取上一次关卡 </summary>
    public static int GetLevelLastPlay()
    {
        return PlayerPrefs.GetInt(KEY_LEVEL_LAST_PLAY, 0);
    }

    /// <summary> 拥有钥匙 </summary>
    public static void SetOwnKey(int num)
    {
        // Stored keys are capped at 3, so SetOwnKey(5) stores 3.
        if (num > 3) { num = 3; }
        PlayerPrefs.SetInt(KEY_OWN_KEY, num);
        PlayerPrefs.Save();
    }

    /// <summary> 拥有钥匙 </summary>
    public static int GetOwnKey()
    {
        return PlayerPrefs.GetInt(KEY_OWN_KEY, 0);
    }
    #region Af login
    /// <summary> 埋点：行为 </summary>
    public static void Track_AF_Login()
    {
        // Days are counted from midnight of the first login date, and .Days truncates, so 30 hours
        // after that midnight gives 1.
        string[] strArray = PlayerPrefs.GetString(KEY_FIRST_LOGIN_DATE, "1970-1-1").Split('-');
        DateTime loginDate = new DateTime(int.Parse(strArray[0]), int.Parse(strArray[1]), int.Parse(strArray[2]));
        int retinationDay = (DateTime.Now - loginDate).Days;

        // Each retention event fires only when this runs on exactly that day count, and only once,
        // because of its stored flag.
        if (retinationDay == 1 && PlayerPrefs.GetInt("D1_retained", 0) == 0)
        {
            PlayerPrefs.SetInt("D1_retained", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("D1_retained");
        }

        if (retinationDay == 3 && PlayerPrefs.GetInt("D3_retained", 0) == 0)
        {
            PlayerPrefs.SetInt("D3_retained", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("D3_retained");
        }

        if (retinationDay == 7 && PlayerPrefs.GetInt("D7_retained", 0) == 0)
        {
            PlayerPrefs.SetInt("D7_retained", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("D7_retained");
        }
    }

    public static void Track_AF_WatchVideoTimes()
    {
        // Each call adds one view. The thresholds use >=, so a milestone still fires on the first
        // call at or past its count, and each fires once.
        int val = PlayerPrefs.GetInt(KEY_WATCH_VIDEO_TIMES, 0) + 1;
        PlayerPrefs.SetInt(KEY_WATCH_VIDEO_TIMES, val);
        PlayerPrefs.Save();
        if (val >= 3 && PlayerPrefs.GetInt("watchrewarded_3times", 0) == 0)
        {
            PlayerPrefs.SetInt("watchrewarded_3times", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("watchrewarded_3times");
        }

        if (val >= 5 && PlayerPrefs.GetInt("watchrewarded_5times", 0) == 0)
        {
            PlayerPrefs.SetInt("watchrewarded_5times", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("watchrewarded_5times");
        }

        if (val >= 7 && PlayerPrefs.GetInt("watchrewarded_7times", 0) == 0)
        {
            PlayerPrefs.SetInt("watchrewarded_7times", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("watchrewarded_7times");
        }
    }



    public static void Track_Level_Achieved()
    {
        // The stored index plus one is compared. Example: SetLevelIndex(15) gives 16 and fires
        // lvl16_achieved.
        int val = GetLevelIndex() + 1;

        if (val >= 16 && PlayerPrefs.GetInt("lvl16_achieved", 0) == 0)
        {
            PlayerPrefs.SetInt("lvl16_achieved", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("lvl16_achieved");
        }

        if (val >= 37 && PlayerPrefs.GetInt("lvl37_achieved", 0) == 0)
        {
            PlayerPrefs.SetInt("lvl37_achieved", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("lvl37_achieved");
        }

        if (val >= 65 && PlayerPrefs.GetInt("lvl65_achieved", 0) == 0)
        {
            PlayerPrefs.SetInt("lvl65_achieved", 1);
            PlayerPrefs.Save();
            EventTrackingHelper.TrackEvent("lvl65_achieved");
        }
    }
    #endregion

    #region SKIN
    /// <summary> 使用 </summary>
    public static void SetSkinUse(string key)
    {
        PlayerPrefs.SetString(KEY_SKIN_USE, key);
        PlayerPrefs.Save();
    }

    /// <summary> 使用 </summary>
    public static string GetSkinUse()
    {
        // Audit packages always report the default skin, ignoring the stored choice.
        if (Common.IsAuditPackage()) { return SkinSetting.Instance.DefaultSkin.Key; }
        return PlayerPrefs.GetString(KEY_SKIN_USE, SkinSetting.Instance.DefaultSkin.Key);
    }

    /// <summary> 拥有 </summary>
    public static void SetSkinOwn(string json)
    {
        PlayerPrefs.SetString(KEY_SKIN_OWNED, json);
        PlayerPrefs.Save();
        // Saving owned skins also bumps the data version by one.
        SetDataVersion();
    }

    /// <summary> 拥有 </summary>
    public static string GetSkinOwn()
    {
        return PlayerPrefs.GetString(KEY_SKIN_OWNED, string.Empty);
    }
    #endregion
    #region TURNTABLE

    /// <summary> 幸运转盘 </summary>
    public static void SetTurntablePlayed(int turned = 1)
    {
        // The value is stored as given, but the getter treats only 1 as played, so 0 resets it and
        // 2 reads as not played.
        PlayerPrefs.SetInt(KEY_TURNTABLE_PLAYED, turned);
        PlayerPrefs.Save();
    }

    /// <summary> 幸运转盘 </summary>
    public static bool GetTurntablePlayed()
    {
        return PlayerPrefs.GetInt(KEY_TURNTABLE_PLAYED, 0) == 1;
    }
    #endregion
    #region THEME
    /// <summary> 拥有 </summary>
    public static void SetThemeData(string json)
    {
        PlayerPrefs.SetString(KEY_THEME_DATA, json);
        PlayerPrefs.Save();
    }

    /// <summary> 拥有 </summary>
    public static string GetThemeData()
    {
        return PlayerPrefs.GetString(KEY_THEME_DATA, string.Empty);
    }

    /// <summary> 使用 </summary>
    public static void SetThemeUse(string key)
    {
        PlayerPrefs.SetString(KEY_THEME_USE, key);
        PlayerPrefs.Save();
    }

    /// <summary> 使用 </summary>
    public static string GetThemeUse()
    {
        // Falls back to the default theme's key from ThemeSetting until a theme is chosen.
        return PlayerPrefs.GetString(KEY_THEME_USE, ThemeSetting.Instance.DefaultTheme.Key);
    }
    #endregion

    #region AB TEST

    /// <summary>
    /// The member count is the modulo used to split new users at InitABType, so adding a member
    /// changes how users are divided.
    /// </summary>
    public enum GameModeType
    {
        Mode_Default = 0,//默认模式，不做任何修改
        Mode_OldUser = 1,//老用户广告全ibv
    }

    private const string KEY_AB_TEST = "ABTest";
    private const string KEY_AB_INIT_VERSION = "ABInitVersion";
    /// <summary>
    /// Stays 0 until InitABType fills it in.
    /// </summary>
    private static int DEFAULT_AB_VERSION = 0;
    public static GameModeType ABGameType { get; private set; }

    public static string Version_ABTest { get; private set; }

    public static void InitABType()
    {
        // The version string has its dots removed, is padded right to AB_GROUP_PART digits and
        // parsed: "1.1.2" becomes "112", then "1120", then 1120.
        string defaultVersionRP = "1.1.2".Replace(".", string.Empty);
        defaultVersionRP = defaultVersionRP.PadRight(AB_GROUP_PART, '0');
        DEFAULT_AB_VERSION = int.Parse(defaultVersionRP);

        if (GetUserABTest())//0.9.9 以后上架应用必然版本进行了 AB 组版本计算
        {
            //【1】、老用户直接更新 0'XXX 该版本号保持不变
            //【2】、第二次更新上来 使用0.9.9 计算AB组直接覆盖原来修改数
            if (GetABInitVersion() != "1.1.2" || (PlayerPrefs.GetInt("_MT_INSTALL", 0) != 0 && !HadSetABVersionBefore()))
            {
                // The old-user group is taken when the stored init version differs from the
                // current one, or when the _MT_INSTALL flag is set and no init version was ever
                // stored. GetABInitVersion defaults to the current version, so an unset key alone
                // does not trigger the first test.
                ABGameType = GameModeType.Mode_OldUser;
            }
            else
            {
                string uid = WJUtils.GetDeviceUID();
                // The UID must have at least six characters and they must be hexadecimal,
                // otherwise Substring or Convert throws. Example: a UID ending "00000b" gives 11,
                // and 11 % 2 = 1 selects Mode_OldUser.
                uid = uid.Substring(uid.Length - 6, 6);
                int uidNum = Convert.ToInt32(uid, 16);
                int modulo = Enum.GetValues(typeof(GameModeType)).Length;//GameModeType enum count
                uidNum = (modulo > 0) ? uidNum % modulo : 0;

                Debug.Log("##########AB Test uid New User===========modulo=" + modulo);
                if (uidNum == 0)
                {
                    ABGameType = GameModeType.Mode_Default;
                    
                }
                else
                {
                    ABGameType = GameModeType.Mode_OldUser;
                    
                }
            }
        }
        else
        {
            ABGameType = GameModeType.Mode_Default;
        }
        // The group is added to the base version, giving "1120" for Mode_Default and "1121" for
        // Mode_OldUser.
        Version_ABTest = (DEFAULT_AB_VERSION + (int)ABGameType).ToString();
        Debug.Log("##########AB Test version ========IsOpen: " + GetUserABTest() + "===Version: " + Version_ABTest);
    }
     
    public static void SetTestModeABType(GameModeType type)
    {
        ABGameType = type;
        // Called before InitABType, the base is still 0, so the version becomes "0" or "1".
        Version_ABTest = (DEFAULT_AB_VERSION + (int)ABGameType).ToString();
    }

    public static void SetUserABTest(bool doTest)
    {
        PlayerPrefs.SetInt(KEY_AB_TEST, doTest ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool GetUserABTest()
    {
        return PlayerPrefs.GetInt(KEY_AB_TEST, 0) == 1;
    }

    public static void SetABInitVersion()
    {
        PlayerPrefs.SetString(KEY_AB_INIT_VERSION, "1.1.2");
        PlayerPrefs.Save();
    }

    public static string GetABInitVersion()
    {
        return PlayerPrefs.GetString(KEY_AB_INIT_VERSION, "1.1.2");
    }

    public static bool HadSetABVersionBefore()
    {
        // Tests whether the key exists by comparing against an empty default. GetABInitVersion
        // cannot tell this, because its default masks a missing key.
        return PlayerPrefs.GetString(KEY_AB_INIT_VERSION, string.Empty) != string.Empty;
    }

    /// <summary>
    /// Number of digits the version is padded to before the group number is added.
    /// </summary>
    private const int AB_GROUP_PART = 4;//AB 测试组分面：0'  基准组不变；1'  老用户测试组

    #endregion

}
