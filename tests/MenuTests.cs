using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class LogoTests
{
    [Theory]
    [InlineData("en_US.UTF-8", "caution")]
    [InlineData("ko_KR.UTF-8", "caution_kor")]
    public void FireSoundThenCautionAfterThreeSecondsAndMainAfterSix(string lang, string caution)
    {
        string before = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", lang);
        try
        {
            Player player = Play.Start().Run("wait 2.9");
            Assert.Equal(1, Play.Printed("sound sndFire"));
            Assert.Null(GameObject.Find("CautionSpr"));
            player.Run("wait 0.1");
            Assert.Equal(caution, Play.Find<UISlicedSprite>("CautionSpr").spriteName);
            player.Run("wait 2.9");
            Assert.Equal("Logo", Play.Scene);
            player.Run("wait 0.1");
            Assert.Equal("Main", Play.Scene);
            Assert.NotNull(GameObject.Find("AdmobManager"));
            Play.NoErrors();
        }
        finally { Environment.SetEnvironmentVariable("LANG", before); }
    }
}

public class MainMenuTests
{
    [Fact]
    public void PlayStopsTheMusicAndLoadsStageSelectOnceAfterOneAndAHalfSeconds()
    {
        Player player = Play.Start().Run("wait 6", "click OnClickPlayInMain", "click OnClickPlayInMain", "wait 1.4");
        Assert.False(Play.Find<AudioSource>("MusicBox").isPlaying);
        Assert.Equal(1, Play.Printed("sound sndKnockdown"));
        Assert.Equal("Main", Play.Scene);
        player.Run("wait 0.2");
        Assert.Equal("StageSelect", Play.Scene);
        Assert.Equal(1, Play.Printed("scene StageSelect"));
    }

    [Fact]
    public void QuitPanelSlidesInAndOutByButtonOrEscapeAndYesQuits()
    {
        Player player = Play.Start().Run("wait 6", "click OnClickQuitInMain");
        GameObject quitPanel = GameObject.Find("QuitPanel");
        Assert.Equal(0, quitPanel.transform.localPosition.x);
        Assert.Null(GameObject.Find("PlayButtonInMain"));
        player.Run("click OnClickNoInMain");
        Assert.Equal(700, quitPanel.transform.localPosition.x);
        Assert.NotNull(GameObject.Find("PlayButtonInMain"));

        // A second Escape in the very next frame is held back; one a little later slides the panel out.
        player.Run("key escape", "key escape");
        Assert.Equal(0, quitPanel.transform.localPosition.x);
        player.Run("wait 0.1", "key escape");
        Assert.Equal(700, quitPanel.transform.localPosition.x);

        player.Run("click OnClickYesInMain");
        Assert.True(EngineHost.hasQuit);
    }

    [Theory]
    [InlineData(VERSION_TYPE.FREE_VERSION, 1)]
    [InlineData(VERSION_TYPE.PAID_VERSION, 0)]
    public void ReviewLinkOpensOnlyInTheFreeVersionAndThePublisherLinkAlways(VERSION_TYPE version, int reviews)
    {
        StaticSet.versionType = version;
        try
        {
            Play.Start().Run("wait 6", "click OnClickReview", "click OnClickPelnoLor");
            Assert.Equal(reviews, Play.Printed("open https://play.google.com/store/apps/details?id=com.example.app"));
            Assert.Equal(1, Play.Printed("open https://play.google.com/store/search?q=pub%3ASample%20Games"));
        }
        finally { StaticSet.versionType = VERSION_TYPE.FREE_VERSION; }
    }
}

public class StageSelectTests
{
    static DataManagerInStageSelect Data { get { return Play.Find<DataManagerInStageSelect>("StageSelectConsole"); } }

    [Fact]
    public void FirstStartSetsUpTheShopAndLaterStartsLoadTheRecords()
    {
        Play.ToStageSelect().Run("wait 0.1");
        Assert.Equal(new[] { 2, 1, 1, 0 }, Data.shopBtnsState[0..4]);
        Assert.Equal(1, Data.shopBtnsState[42]);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstShop"));

        // A second start keeps the shop as saved; today's score is dropped once the day has changed.
        PlayerPrefs.SetInt("ShopBtnsState3", 2);
        PlayerPrefs.SetInt("TotalCoin", 1234);
        ObscuredPrefs.SetInt("HighScore2", 250);
        ObscuredPrefs.SetInt("TodayScore2", 120);
        PlayerPrefs.SetInt("Day", DateTime.Now.Day);
        PlayerPrefs.SetInt("Month", DateTime.Now.Month);
        Play.Start(true).ToStageSelect(0);
        Assert.Equal(new[] { 2, 1, 1, 2 }, Data.shopBtnsState[0..4]);
        Assert.Equal(new[] { 1234, 250, 120 }, new[] { Data.totalCoin, Data.highScore[2], Data.todayScore[2] });

        PlayerPrefs.SetInt("Day", DateTime.Now.Day % 28 + 1);
        Play.Start(true).ToStageSelect(0);
        Assert.Equal(new[] { 250, 0 }, new[] { Data.highScore[2], Data.todayScore[2] });
    }

    [Fact]
    public void CameraTravelsBetweenTheThreeStopsAndEachStopPlaysItsMusic()
    {
        Player player = Play.ToStageSelect(1).Run("wait 0.1");
        StageSelectConsole console = Play.Find<StageSelectConsole>("StageSelectConsole");
        Assert.Equal(1, Play.Printed("play musicStage1"));
        player.Run("click OnClickRight", "wait 0.5");
        Assert.Equal(0, console.moveState);
        player.Run("wait 1");
        Assert.Equal(1, console.moveState);
        Assert.Equal(10, GameObject.Find("Main Camera").transform.position.x, 3);
        Assert.Equal(1, Play.Printed("play musicStage2"));
        player.Run("click OnClickRight", "wait 1.5", "click OnClickRight", "wait 1.5");
        Assert.Equal(2, console.moveState);
        Assert.Equal(3, Play.Printed("sound sndTap"));
        player.Run("click OnClickLeft", "wait 1.5");
        Assert.Equal(1, console.moveState);
        Assert.Equal(2, Play.Printed("play musicStage2"));
        Play.NoErrors();
    }

    [Fact]
    public void PlayStartsTheTutorialUntilItIsClearedThenTheStageInView()
    {
        Play.ToStage(0);
        Assert.Equal(0, ObscuredPrefs.GetInt("PlayStage"));
        Assert.Equal(1, Play.Find<TutorialManager>("Console").tutorState);

        Play.ToStageSelect(1).Run("click OnClickRight", "wait 1.5", "click OnClickPlay", "wait 1");
        Assert.Equal("HelloWorld", Play.Scene);
        Assert.Equal(2, ObscuredPrefs.GetInt("PlayStage"));
        Assert.Equal(2, Play.Find<MapManager>("Console").playStage);
        Assert.Equal("musicStage2", Play.Find<AudioSource>("MusicBox").clip.name);
    }

    [Fact]
    public void PurchaseSuccessMarksTheStoreBallOwned()
    {
        Play.ToStageSelect().Run("wait 0.1");
        StageSelectConsole console = Play.Find<StageSelectConsole>("StageSelectConsole");
        console.PurchaseSuccess(false);
        Assert.Equal(1, PlayerPrefs.GetInt("ShopBtnsState1"));
        console.PurchaseSuccess(true);
        Assert.Equal(2, Data.shopBtnsState[1]);
        Assert.Equal(2, PlayerPrefs.GetInt("ShopBtnsState1"));
        Assert.Equal(1, Play.Printed("sound sndCheering"));
    }
}

public class SmallPartTests
{
    [Theory]
    [InlineData(0, "0")]
    [InlineData(999, "999")]
    [InlineData(1000, "1,000")]
    [InlineData(1234567, "1,234,567")]
    public void CommifyGroupsThousands(int number, string text)
    {
        Assert.Equal(text, GameUtils.Commify(number));
    }

    [Fact]
    public void CheckAnotherdayIsTrueOnceADay()
    {
        Play.Start();
        Assert.True(GameUtils.CheckAnotherday());
        Assert.False(GameUtils.CheckAnotherday());
        ObscuredPrefs.SetInt("LAST_DAY_DOR_DAILY_REWARD", DateTime.Now.Day % 28 + 1);
        Assert.True(GameUtils.CheckAnotherday());
    }

    [Fact]
    public void ScalerFitsTheScreenAndTheModelBallSpins()
    {
        Player player = Play.Start().Run("wait 5");
        Screen.SetResolution(1080, 2160, true);
        player.Run("wait 1");
        Assert.Equal(0.889f, GameObject.Find("Background").transform.localScale.x, 3);

        player.Run("click OnClickPlayInMain", "wait 1.6");
        float spin = GameObject.Find("ModelBall").transform.rotation.eulerAngles.y;
        player.Run("wait 1");
        Assert.Equal(20f, GameObject.Find("ModelBall").transform.rotation.eulerAngles.y - spin, 1);
    }
}
