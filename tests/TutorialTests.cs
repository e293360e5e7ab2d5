using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class TutorialTests
{
    static bool Shadow(int index) { return GameObject.Find("TutorialShadow" + index) != null; }

    [Fact]
    public void TutorialStepsLeadToTutorialClearAndThenStageOneIsPlayed()
    {
        Player player = Play.ToStage(0);
        TutorialManager tutor = Play.Find<TutorialManager>("Console");
        BallScript ball = Play.Find<BallScript>("ball");
        Assert.True(Play.Find<Collider>("RightGuard").enabled && Play.Find<Collider>("LeftGuard").enabled);
        Assert.False(tutor.boosterEnabled);
        Assert.Null(GameObject.Find("EnergyBallSet"));
        Assert.True(Shadow(0) && !Shadow(1));
        // Pause hides the hint, and Continue shows it again as the pause button does.
        player.Run("click OnClickPause");
        Assert.Null(GameObject.Find("TutorialPanel"));
        player.Run("click OnClickContinue");
        Assert.NotNull(GameObject.Find("TutorialPanel"));

        // Step 1 lets the ball steer right only; holding a button hides the hint until 2 s after release.
        player.Run("press left", "wait 0.3", "release left");
        Assert.Equal(0, ball.h);
        player.Run("press right", "wait 0.1");
        Assert.Null(GameObject.Find("TutorialPanel"));
        player.Run("release right", "wait 1.9");
        Assert.Null(GameObject.Find("TutorialPanel"));
        player.Run("wait 0.2");
        Assert.NotNull(GameObject.Find("TutorialPanel"));

        player.Run("touch ball RightGuard");
        Assert.Equal(TutorialManager.TutorState.STEP_2, tutor.tutorState);
        Assert.Equal("Push down\nLeft side", Play.Text("TutorialLabel"));
        Assert.Equal("ControlLeft", Play.Find<UISprite>("TutorialImage").spriteName);
        Assert.True(Shadow(1) && !Shadow(0));
        Assert.Null(GameObject.Find("TutorialObstacleSet"));
        player.Run("touch ball LeftGuard");
        Assert.Equal(TutorialManager.TutorState.STEP_3, tutor.tutorState);
        Assert.Equal("Take\nEnergy ball", Play.Text("TutorialLabel"));
        Assert.Equal(2, Play.Printed("sound sndCheering"));

        player.Run("throw 0");
        Assert.NotNull(GameObject.Find("EnergyBallSet"));
        player.FillGauge();
        Assert.Equal(TutorialManager.TutorState.STEP_3, tutor.tutorState);
        player.Run("throw 0");
        Assert.Equal(TutorialManager.TutorState.STEP_4, tutor.tutorState);
        Assert.True(tutor.boosterEnabled);
        Assert.Equal(16f, ball.limitTimeForBoost);
        Assert.Equal(new[] { -80f, 0f, 40f }, new[] { "Lane4", "Lane5", "Lane6" }.Select(l => GameObject.Find(l).transform.position.z));
        Assert.Equal("Push\nBoost Button", Play.Text("TutorialLabel"));
        Assert.True(Shadow(3));

        player.Run("click OnClickBoost");
        Assert.True(ball.isBoost);
        Assert.Equal(6, tutor.tutorState);
        Assert.False(Play.Find<UILabel>("TutorialLabel").enabled);
        player.Run("throw 0");
        Assert.Equal(7, tutor.tutorState);
        Assert.True(Play.Find<MapManager>("Console").tutorialPinSetReady);
        Assert.NotNull(GameObject.Find("TutorialObstacleSet"));
        Assert.Equal(10, Object.FindObjectsOfType(typeof(PinScript)).Cast<PinScript>().Count(p => p.transform.position.z > 16));

        player.Run("throw 6", "wait 1.1");
        Assert.Equal("Tutorial\nClear", Play.Text("GameOverLabel"));
        Assert.False(Play.Find<UILabel>("ScoreDataLabelInGameOver").enabled);
        Assert.Null(GameObject.Find("RetryButton"));
        player.Run("click OnClickConfirm", "wait 0.1");
        Assert.Equal("StageSelect", Play.Scene);
        Assert.Equal(1, ObscuredPrefs.GetInt("PlayStage"));
        player.Run("click OnClickPlay", "wait 1");
        Assert.Equal(1, Play.Find<MapManager>("Console").playStage);
        Assert.Equal(TutorialManager.TutorState.NONE, Play.Find<TutorialManager>("Console").tutorState);
        Play.NoErrors();
    }
}
