using System.IO;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

// The game keeps its state in the engine's statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, from the Logo scene, on records of its own.</summary>
static class Play
{
    /// <summary>A fresh start, or with keepRecords a start that finds the records already kept.</summary>
    public static Player Start(bool keepRecords = false, RuntimePlatform platform = RuntimePlatform.Android)
    {
        EngineHost.Reset();
        Assets.SimpleAndroidNotifications.NotificationManager.scheduled.Clear();
        BallScript.leftPushing = BallScript.rightPushing = false;
        Application.platform = platform;
        if (!keepRecords) NewRecords();
        return new Player();
    }

    /// <summary>Points the records at a new, empty file of this test's own.</summary>
    public static void NewRecords()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "bowling-test-" + System.Guid.NewGuid() + ".txt");
    }

    public static Player Run(this Player player, params string[] commands)
    {
        foreach (string command in commands) player.Execute(command);
        return player;
    }

    /// <summary>From the Logo scene through Main into StageSelect, as a player taps it.</summary>
    public static Player ToStageSelect(this Player player, int stage)
    {
        ObscuredPrefs.SetInt("PlayStage", stage);
        return player.Run("wait 6", "click OnClickPlayInMain", "wait 1.6");
    }

    public static Player ToStageSelect(int stage = 0) { return Start().ToStageSelect(stage); }

    /// <summary>On into the stage: PlayStage 0 is the tutorial.</summary>
    public static Player ToStage(this Player player, int stage) { return player.ToStageSelect(stage).Run("click OnClickPlay", "wait 1"); }

    public static Player ToStage(int stage) { return Start().ToStage(stage); }

    /// <summary>25 energy balls, then the time the gauge bar takes to fill.</summary>
    public static Player FillGauge(this Player player)
    {
        for (int i = 0; i < 25; i++) player.Run("touch ball EnergyBall" + i);
        return player.Run("wait 4.1");
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Text(string label) { return Find<UILabel>(label).text; }

    public static int Printed(string line) { return EngineHost.events.Count(e => e == line); }

    public static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    public static void NoErrors() { Assert.DoesNotContain(EngineHost.events, e => e.StartsWith("error")); }
}
