/*
 * Checks GameData's prefs-backed records, its milestone events, GDPR hand-off, AB split and
 * StoreTemplate lookups, each test starting from the cleared prefs and fresh scene that SceneTest
 * sets up.
 */
using System;
using System.Linq;
using TORVILOR;
using UnityEngine;
using Xunit;

public class GameDataTests : SceneTest
{
    /// <summary>
    /// Builds the unpadded year-month-day form, such as 2020-1-1, that the tests write into the
    /// date prefs.
    /// </summary>
    private static string DateKey(DateTime date)
    {
        return date.Year + "-" + date.Month + "-" + date.Day;
    }

    [Fact]
    public void GdprConsentReachesTheSdksForEuUsersOnly()
    {
        GameData.SetGDPR_Analytics(false);
        GameData.SetGDPR_ADS(false);
        // With the flag at 2, the false consents leave both SDKs as they were; at 1, tracking
        // stops and ad consent is withdrawn.
        GameData.SetGDPR_EUUser(2);
        GameData.InitGDPRState();
        Assert.False(AppsFlyerEventHelper.TrackingStopped);
        Assert.True(WJUtils.AdsConsent);

        GameData.SetGDPR_EUUser(1);
        GameData.InitGDPRState();
        Assert.True(AppsFlyerEventHelper.TrackingStopped);
        Assert.False(WJUtils.AdsConsent);
    }

    [Fact]
    public void ProfileNameFollowsTheLanguageAndVersionBumps()
    {
        Assert.Equal("Player", GameData.GetPlayerName());
        // The default name is chosen by the language at call time, until a name is set.
        SettingReader.ScriptableObject.Language = SystemLanguage.ChineseSimplified;
        Assert.Equal("玩家", GameData.GetPlayerName());
        GameData.SetPlayerName("Ann");
        Assert.Equal("Ann", GameData.GetPlayerName());

        // Writing skin ownership while the data version is 4 is expected to raise it to 5, with
        // vibrate still reading true.
        GameData.SetDataVersion(4);
        GameData.SetSkinOwn("[]");
        Assert.Equal(5, GameData.GetDataVersion());
        Assert.True(GameData.GetVibrate());
    }

    [Fact]
    public void CoinsAddOrReplaceAndTellTheTotal()
    {
        int told = 0;
        GameData.OnCoinUpdate = (total, startPos) => told = total;
        // From 0 coins, 100 then -30 leaves 70, and the callback receives that latest total.
        GameData.SetCoin(100, null, false);
        GameData.SetCoin(-30, Vector3.zero);
        Assert.Equal((70, 70), (GameData.GetCoin(), told));
    }

    [Fact]
    public void LoginCountsANewDayOnceAndKeepsTheFirstDate()
    {
        PlayerPrefs.SetString("FirstLoginDate", "2020-1-1");
        PlayerPrefs.SetString("LoginDate", DateKey(DateTime.Today.AddDays(-1)));
        PlayerPrefs.SetInt("LoginDays", 3);
        GameData.SetLoginAwardGet(true);
        // A second login on the same day must not count again: 3 becomes 4, not 5. The award flag
        // resets, LoginDate moves to today and FirstLoginDate stays.
        GameData.SetLogin();
        GameData.SetLogin();
        Assert.Equal(4, GameData.GetLoginDays());
        Assert.False(GameData.GetLoginAwardGet());
        Assert.Equal(DateTime.Today, GameData.GetLoginDate());
        Assert.Equal("2020-1-1", PlayerPrefs.GetString("FirstLoginDate"));
    }

    [Fact]
    public void LevelIndexMovesForwardAndMilestonesFireOnce()
    {
        // The index never moves back, so 3 is ignored; 15 fires lvl16_achieved and 36 fires
        // lvl37_achieved, one event each.
        GameData.SetLevelIndex(15);
        GameData.SetLevelIndex(36);
        GameData.SetLevelIndex(3);
        Assert.Equal(36, GameData.GetLevelIndex());
        Assert.Equal(new[] { "lvl16_achieved", "lvl37_achieved" }, EventTrackingHelper.Events);
    }

    [Fact]
    public void PlayRecordsAreKeptWithKeysCappedAtThree()
    {
        GameData.AddTotalPlayTimes();
        GameData.AddMTBackgroundPlay();
        GameData.SetNewGuideFinish();
        GameData.SetTurntablePlayed();
        // Asking for 5 keys stores 3; passing true to AddMTBackgroundPlay resets its count to 0.
        GameData.SetOwnKey(5);
        Assert.Equal((1, 1, true, true, 3), (GameData.GetTotalPlayTimes(), GameData.GetMTBackgroundPlay(), GameData.GetNewGuideFinish(), GameData.GetTurntablePlayed(), GameData.GetOwnKey()));
        GameData.AddMTBackgroundPlay(true);
        Assert.Equal(0, GameData.GetMTBackgroundPlay());
    }

    [Fact]
    public void RetentionAndVideoMilestonesFireOnce()
    {
        // A first login yesterday fires D1_retained only once over two calls; eight video watches
        // fire the 3, 5 and 7 milestones once each.
        PlayerPrefs.SetString("FirstLoginDate", DateKey(DateTime.Now.AddDays(-1)));
        GameData.Track_AF_Login();
        GameData.Track_AF_Login();
        for (int i = 0; i < 8; i++)
        {
            GameData.Track_AF_WatchVideoTimes();
        }
        Assert.Equal(new[] { "D1_retained", "watchrewarded_3times", "watchrewarded_5times", "watchrewarded_7times" }, EventTrackingHelper.Events);
    }

    [Fact]
    public void SkinsAndThemesDefaultAndAuditShowsTheDefaultSkin()
    {
        string defaultSkin = SkinSetting.Instance.DefaultSkin.Key;
        Assert.Equal((defaultSkin, ThemeSetting.Instance.DefaultTheme.Key), (GameData.GetSkinUse(), GameData.GetThemeUse()));
        GameData.SetSkinUse("Skin_2");
        GameData.SetThemeUse("Theme_2");
        Assert.Equal(("Skin_2", "Theme_2"), (GameData.GetSkinUse(), GameData.GetThemeUse()));
        // An audit package reports the default skin even after Skin_2 was chosen.
        GameSetting.IsAuditPackage = true;
        Assert.Equal(defaultSkin, GameData.GetSkinUse());
    }

    [Fact]
    public void AbTestSplitsNewUsersByDeviceUid()
    {
        // For a new user in the test, these two device ids land in opposite groups: Mode_Default
        // with 1120 and Mode_OldUser with 1121.
        GameData.SetUserABTest(true);
        GameData.SetABInitVersion();
        WJUtils.DeviceUID = "9f00a1b2c4";
        GameData.InitABType();
        Assert.Equal((GameData.GameModeType.Mode_Default, "1120"), (GameData.ABGameType, GameData.Version_ABTest));
        WJUtils.DeviceUID = "9f00a1b2c5";
        GameData.InitABType();
        Assert.Equal((GameData.GameModeType.Mode_OldUser, "1121"), (GameData.ABGameType, GameData.Version_ABTest));

        // An install version of 1.0.9 gives OldUser whatever the id, and SetTestModeABType forces
        // the mode and its version string.
        PlayerPrefs.SetString("ABInitVersion", "1.0.9");
        WJUtils.DeviceUID = "9f00a1b2c4";
        GameData.InitABType();
        Assert.Equal(GameData.GameModeType.Mode_OldUser, GameData.ABGameType);
        GameData.SetTestModeABType(GameData.GameModeType.Mode_Default);
        Assert.Equal("1120", GameData.Version_ABTest);
    }

    [Fact]
    public void StoreFindsWholeSegmentsAndExactKeys()
    {
        // Lis matches whole key segments only, so 1100 alone finds nothing; with no argument it
        // lists all six, and Tem needs the exact key.
        Assert.Equal(new[] { "1100 Diamonds" }, StoreTemplate.Lis("1100 Diamonds").Select(t => t.key));
        Assert.Empty(StoreTemplate.Lis("1100"));
        Assert.Equal(6, StoreTemplate.Lis().Count);
        Assert.Equal("st20191016rddiamond1100", StoreTemplate.Tem("1100 Diamonds").IapId);
        Assert.Null(StoreTemplate.Tem("1100"));
        Assert.Same(StoreTemplate.Dic()["NoAds"], StoreTemplate.Tem("NoAds"));
    }
}
