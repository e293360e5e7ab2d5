using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using Assets.SimpleAndroidNotifications;
using Xunit;

public class AdTests
{
    static AdmobManager Admob { get { return MonoSingleton<AdmobManager>.Instance; } }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void BannerLoadsAtStartUnlessAdsWereRemoved(bool removed, int banners)
    {
        Play.NewRecords();
        ObscuredPrefs.SetBool("IS_REMOVE_ADS_PURCHASED", removed);
        Play.Start(true);
        Assert.Equal(banners, EngineHost.events.Count(e => e.StartsWith("ad banner")));
    }

    [Fact]
    public void AnIPhoneAsksForTheIosAdUnits()
    {
        Play.Start(platform: RuntimePlatform.IPhonePlayer);
        Admob.ShowInterstitialAds();
        Assert.Contains("ad banner " + AdmobManager.iosBannerId, EngineHost.events);
        Assert.Contains("ad interstitial " + AdmobManager.iosInterstitialId, EngineHost.events);
    }

    [Fact]
    public void InterstitialShowsAtMostOnceIn180SecondsAndAClosedOneIsReplaced()
    {
        Play.Start();
        Assert.True(Admob.CheckInterstitialAsCondition());
        Admob.ShowInterstitialAds();
        Assert.False(Admob.CheckInterstitialAsCondition());
        PlayerPrefs.SetInt(GameUtils.LAST_ADS_TICK, GameUtils.GetNowTick() - 181);
        Assert.True(Admob.CheckInterstitialAsCondition());
        Admob.ShowInterstitialAds();
        Assert.Equal(2, EngineHost.events.Count(e => e.StartsWith("ad interstitial")));
    }

    [Fact]
    public void StartDoubleMultipliesCoinsAndShowsTheTimeLeftUntilItRunsOut()
    {
        Player player = Play.Start();
        Admob.currentCoinAdMultiply = 2;
        Admob.StartDouble();
        player.ToStage(1).Run("touch ball EnergyBall0");
        Assert.Equal("x2", Play.Text("CoinMultipleAdsText"));
        Assert.Contains(Play.Text("CoinMultipleTimeText"), new[] { "10:00", "09:59" });
        Assert.Equal(2, Play.Find<DataManager>("Console").gainedCoin);

        ObscuredPrefs.SetInt("DoubleTick", GameUtils.ConvertToTimestamp(DateTime.UtcNow) - 601);
        Admob.Init();
        player.Run("wait 0.1");
        Assert.False(Admob.isDouble);
        Assert.Null(GameObject.Find("CoinMultipleAdsText"));
        Assert.Null(GameObject.Find("CoinMultipleTimeText"));
        Assert.Equal(1, Play.Find<DataManager>("Console").coinMultipleAds);
    }
}

public class StoreTests
{
    static IAPManager Store { get { return MonoSingleton<IAPManager>.Instance; } }

    [Fact]
    public void StoreStartsWithItsOneProductUnpaidAndAPurchaseFails()
    {
        Play.Start();
        Assert.True(Store.IsStoreInitialized);
        Assert.Equal("smile_ball", Store.GetProduct(0).definition.id);
        Assert.False(Store.GetPurchased(0));
        Assert.False(AdmobManager.isRemoveAdsPurchased);
        bool paid = false;
        PurchaseFailureReason? failed = null;
        Store.BuyProduct(0, e => paid = true, r => failed = r);
        Assert.False(paid);
        Assert.NotNull(failed);
    }

    [Fact]
    public void AnOwnedProductRemovesAdsOwnsTheStoreBallAndIsRestoredOnIOS()
    {
        Player player = Play.Start();
        Store.GetProduct(0).hasReceipt = true;
        Store.OnInitialized(Store.m_Controller, (IExtensionProvider)Store.m_Controller);
        Assert.True(AdmobManager.isRemoveAdsPurchased);
        Assert.True(ObscuredPrefs.GetBool("IS_REMOVE_ADS_PURCHASED", false));
        PlayerPrefs.SetInt("FirstShop", 1);
        player.ToStageSelect(1).Run("wait 0.1");
        DataManagerInStageSelect data = Play.Find<DataManagerInStageSelect>("StageSelectConsole");
        Assert.Equal(2, data.shopBtnsState[1]);

        data.shopBtnsState[1] = 1;
        Store.RestorePurchases();
        Assert.Equal(1, data.shopBtnsState[1]);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Store.RestorePurchases();
        Assert.Equal(2, data.shopBtnsState[1]);
        Assert.Equal(1, Play.Printed("sound sndCheering"));
    }
}

public class GameServiceTests
{
    [Fact]
    public void SignedInAtStartScoresReportedWhenAGameEndsAndBoardsShown()
    {
        Player player = Play.Start().Run("wait 0.1");
        Assert.True(PlayGamesPlatform.Instance.authenticated);
        ObscuredPrefs.SetInt("HighScore1", 320);
        ObscuredPrefs.SetInt("StageClearFlag1", 1);
        player.ToStage(1).Run("touch ball Bottom");
        Assert.Equal(320, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID_STAGE_1"]);
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_ID_SCORE_300"]);
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_ID_STAGE_CLEAR_1"]);

        GameServiceManager.Login_Report_Show();
        Assert.Equal(1, Play.Printed("leaderboard LEADERBOARD_ID_STAGE_1 320"));
        Assert.Equal(0, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID_STAGE_3"]);
        GameServiceManager.Login_ReportAchieve_Show();
        Assert.Equal(1, Play.Printed("achievement ACHIEVEMENT_ID_STAGE_CLEAR_1 100%"));
    }
}

public class NotificationTests
{
    [Fact]
    public void LosingFocusOrQuittingSchedulesFourRemindersAndRegainingFocusCancelsThem()
    {
        Player player = Play.Start().Run("focus off", "focus off");
        Assert.Equal(new[] { 1.0, 3, 7, 14 }, NotificationManager.scheduled.Select(n => n.Delay.TotalDays));
        Assert.Equal(4, NotificationManager.scheduled.Select(n => n.Message).Distinct().Count());
        player.Run("focus on");
        Assert.Empty(NotificationManager.scheduled);
        player.Run("quit");
        Assert.Equal(4, NotificationManager.scheduled.Count);
    }
}
