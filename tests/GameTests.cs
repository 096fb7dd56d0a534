using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads a scene as the start builds it and plays it as a user would.
/// </summary>
public class GameTests {
    /// <summary>
    /// Runs once before the first test; the engine keeps every AddScene, so registering again would
    /// list each scene twice.
    /// </summary>
    static GameTests() {
        Scenes.Register();
    }

    /// <summary>A first run at the given level and unlocked levels; then the scene's first frame.</summary>
    static void Load(string scene, int level = 0, int unlocked = 0) {
        // Clearing first keeps keys from earlier tests; a zero level or unlocked count leaves its
        // key unset, which GetInt reads as 0.
        PlayerPrefs.DeleteAll();
        if (level > 0)
            PlayerPrefs.SetInt("levelConditions", level);
        if (unlocked > 0)
            PlayerPrefs.SetInt("Level", unlocked);
        var game = GameManager.Instance;
        game.world = 1;
        game.first_time = game.gameover = game.win = game.timeover = false;
        game.total_bullets = game.targets = game.duck = game.sparrow = game.seagull = game.pigeon = game.eagle = game.owl = game.crow = 0;
        Time.timeScale = 1;
        AudioListener.pause = Engine.quit = false;
        // With ads supported and finishing, WatchAd takes the rewarded path unless a test changes
        // these.
        Advertisement.isSupported = true;
        Advertisement.result = ShowResult.Finished;
        Engine.Load(scene);
        // Engine.Load only builds the scene; this frame runs Awake, Start and a first Update.
        Engine.Step();
    }

    /// <summary>
    /// Find matches only objects active in their hierarchy, so a child of a hidden popup counts as
    /// not shown; among several objects of one name, such as the popups' Menu buttons, the first
    /// active one wins.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Throws if the object is hidden or missing, since Find then gives null.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<tk2dTextMesh>().text;
    static Texture Crosshair(string gun) => GameObject.Find(gun).GetComponent<SniperScript>().DefaultCrosshair;

    static void Tap(string name) {
        // The step runs the frame after the tap and, at its end, loads any scene the tap asked
        // for.
        GameObject.Find(name).GetComponent<tk2dButton>().Tap();
        Engine.Step();
    }

    static void Escape() {
        // The key is down for exactly one frame, then released.
        Input.keys.Add(KeyCode.Escape);
        Engine.Step();
        Input.keys.Clear();
    }

    static void Mud(int steps) {
        for (int i = 0; i < steps; i++) {
            // Each pass is one frame in the mud: the trigger message first, then the frame.
            GameObject.Find("Player").SendMessage("OnTriggerStay", GameObject.Find("Mud").GetComponent<Collider>());
            Engine.Step();
        }
    }

    static string Logged(Action act) {
        // Debug.Log writes to the console, so swapping Console.Out captures it; finally restores
        // the writer even when the action throws.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void MenuPlayShowsTheLevelPanel() {
        Load("0_MainMenu");
        Tap("Play");
        Assert.False(Shown("MenuPanel"));
        Assert.True(Shown("Levels"));
    }

    [Fact]
    public void MenuRateOpensTheRatePageButNotWhileTheDialogIsOpen() {
        Load("0_MainMenu");
        Assert.Contains("rate page", Logged(() => Tap("Rate")));
        Escape();
        Assert.DoesNotContain("rate page", Logged(() => Tap("Rate")));
    }

    [Fact]
    public void EscapeOpensTheExitDialogNoClosesItYesQuits() {
        Load("0_MainMenu");
        Escape();
        Assert.True(Shown("Dialog"));
        Tap("No");
        Assert.False(Shown("Dialog"));
        Escape();
        Tap("Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FirstRunUnlocksLevelOneShowsWorldOneAndOutlinesTheTappedLevel() {
        Load("1_Selection");
        Assert.False(Shown("Lock1"));
        Assert.True(Shown("Lock2"));
        // World 1 is set by Load, and only levels 1 to 8 show.
        Assert.True(Shown("Level8"));
        Assert.False(Shown("Level9"));
        // Level3 is still locked here, yet tapping it moves the outline.
        Tap("Level3");
        Assert.True(Shown("Outline3"));
        Assert.False(Shown("Outline1"));
    }

    [Fact]
    public void PlayStartsAnUnlockedLevelOnlyAndBackLoadsTheSelection() {
        Load("1_Selection", unlocked: 2);
        // With two levels unlocked Level3 is locked, so Play stays in the selection scene.
        Tap("Level3");
        Tap("Play");
        Assert.Equal("1_Selection", Engine.scene);
        Assert.False(Shown("loadingMenu"));
        Tap("Level2");
        // Tapped without a step, so the stored level and the loading overlay can be checked before
        // the pending load runs on the next Step.
        GameObject.Find("Play").GetComponent<tk2dButton>().Tap();
        Assert.Equal(2, PlayerPrefs.GetInt("levelConditions"));
        Assert.True(Shown("loadingMenu"));
        Engine.Step();
        Assert.Equal("2_GamePlay", Engine.scene);

        Load("0_MainMenu");
        Tap("Play");
        Tap("Back");
        Assert.Equal("1_Selection", Engine.scene);
    }

    [Fact]
    public void TimerCountsDownAndTheHudArrivesAfterASecond() {
        Load("2_GamePlay", level: 4);
        Assert.Equal("00:44", Text("Timer"));
        Assert.False(Shown("HUD"));
        // After 1.5 s the HUD is shown and Coins has come down from y = 4 to 1.4.
        Engine.Run(1.5f);
        Assert.True(Shown("Bullets"));
        Assert.Equal(1.4f, GameObject.Find("Coins").transform.position.y, 3);

        Load("2_GamePlay", level: 10);
        Engine.Run(1.1f);
        Assert.True(Shown("Duck") && Shown("Sparrow"));
        Assert.False(Shown("Seagull") || Shown("Bullets"));
    }

    [Fact]
    public void TimeOverInWorldOneShowsItsPopupPausesAudioAndClearsCrosshairs() {
        Load("2_GamePlay", level: 8);
        // Twenty seconds run out level 8's clock, and the log shows the time-over path reached the
        // ads code.
        Assert.Contains("Unity Ads", Logged(() => Engine.Run(20)));
        Assert.True(Shown("TimeOverPopup"));
        Assert.True(AudioListener.pause);
        Assert.Null(Crosshair("Gun1"));
    }

    [Theory]
    [InlineData(0, "WinPopup")]
    [InlineData(1, "FailPopup")]
    public void WorldTwoIsWonAtTimeOverOnlyWhenItsBirdsAreAllDown(int ducks, string popup) {
        Load("2_GamePlay", level: 9);
        // One duck still counted turns time over into a fail; none makes it a win.
        GameManager.Instance.duck = ducks;
        Engine.Run(30);
        Assert.True(Shown(popup));
    }

    [Fact]
    public void PauseStopsTheClockAndResumeRestartsIt() {
        Load("2_GamePlay", level: 1);
        Engine.Run(2);
        Tap("Pause");
        Assert.True(Shown("PausePopup"));
        // With timeScale 0 the engine's deltaTime is 0.02 × 0 = 0, so Time.time stands still and
        // the timer text cannot change over the next three seconds.
        Assert.Equal(0, Time.timeScale);
        string paused = Text("Timer");
        Engine.Run(3);
        Assert.Equal(paused, Text("Timer"));
        Tap("Resume");
        Assert.False(Shown("PausePopup"));
        Engine.Run(2);
        Assert.NotEqual(paused, Text("Timer"));
    }

    [Fact]
    public void WinFreezesTimeAndUnlocksTheNextLevelAndTheLastLevelHasItsOwnPopup() {
        Load("2_GamePlay", level: 15, unlocked: 15);
        Engine.Run(60);
        Assert.True(Shown("WinPopup"));
        Assert.Equal(0, Time.timeScale);
        // Winning level 15 raises the unlocked count from 15 to 16; level 16 is the last, so the
        // count stays at 16.
        Assert.Equal(16, PlayerPrefs.GetInt("Level"));

        Load("2_GamePlay", level: 16, unlocked: 16);
        Engine.Run(45);
        Assert.True(Shown("LastWinPopup"));
        Assert.False(Shown("WinPopup"));
        Assert.Equal(16, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void ReplayingALowerLevelUnlocksNothing() {
        Load("2_GamePlay", level: 9, unlocked: 12);
        Engine.Run(30);
        // Winning level 9 with 12 unlocked leaves the count at 12.
        Assert.Equal(12, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void AWatchedAdContinuesWithFifteenSecondsAfterTimeOverAndThreeBulletsAfterAFail() {
        Load("2_GamePlay", level: 8);
        Engine.Run(20);
        Tap("WatchAd");
        Assert.False(Shown("TimeOverPopup"));
        Assert.Equal("00:14", Text("Timer"));
        Assert.NotNull(Crosshair("Gun1"));

        Load("2_GamePlay", level: 1);
        // 1010 frames in the mud empty the bar and fail the level, as in the mud test below.
        Mud(1010);
        Tap("WatchAd");
        Assert.False(Shown("FailPopup"));
        Assert.Equal(3, GameManager.Instance.total_bullets);
    }

    [Fact]
    public void ASkippedAdChangesNothingAndNoReadyAdShowsANoticeForASecondAndAHalf() {
        Load("2_GamePlay", level: 8);
        Engine.Run(20);
        Advertisement.result = ShowResult.Skipped;
        Tap("WatchAd");
        // A skipped ad leaves the time-over popup up.
        Assert.True(Shown("TimeOverPopup"));

        Advertisement.isSupported = false;
        Tap("WatchAd");
        Assert.True(Shown("NoAdNotice"));
        // 1.6 s is just past the notice's 1.5 s.
        Engine.Run(1.6f);
        Assert.False(Shown("NoAdNotice"));
    }

    [Fact]
    public void PauseAfterTheRoundEndedOnlyPausesAudio() {
        Load("2_GamePlay", level: 8);
        Engine.Run(20);
        // Audio is unpaused by hand so the tap can be seen to pause it again.
        AudioListener.pause = false;
        Tap("Pause");
        Assert.True(AudioListener.pause);
        Assert.False(Shown("PausePopup"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PopupButtonsLoadTheNextTheSameTheMenuAndTheSelectionScenes() {
        Load("2_GamePlay", level: 9);
        Engine.Run(30);
        Tap("Next");
        // The tap's frame loads level 10; this extra frame runs its Awake and Start, after which
        // the timer reads 00:39.
        Engine.Step();
        Assert.Equal(10, PlayerPrefs.GetInt("levelConditions"));
        Assert.Equal("00:39", Text("Timer"));

        Tap("Pause");
        int loads = Engine.loads;
        Tap("Replay");
        // loads counts every Engine.Load, so one more shows the same scene was built again.
        Assert.Equal(loads + 1, Engine.loads);
        Assert.Equal(10, PlayerPrefs.GetInt("levelConditions"));
        Engine.Step();
        Tap("Pause");
        // Of the several Menu buttons only the pause popup's is active, so Find picks it.
        Tap("Menu");
        Assert.Equal("0_MainMenu", Engine.scene);

        Load("2_GamePlay", level: 9);
        Engine.Run(30);
        Tap("Selection");
        Assert.Equal("1_Selection", Engine.scene);
    }

    [Fact]
    public void HudShowsCoinsAndTheWorldsCounters() {
        Load("2_GamePlay", level: 1);
        // Stored after the scene's first frame and still shown after 1.1 s.
        PlayerPrefs.SetInt("coins", 7);
        GameManager.Instance.total_bullets = 5;
        Engine.Run(1.1f);
        Assert.Equal("7", Text("Coins"));
        Assert.Equal("5", Text("Bullets"));

        Load("2_GamePlay", level: 12);
        GameManager.Instance.seagull = 3;
        Engine.Run(1.1f);
        Assert.Equal("3", Text("Seagull"));
    }

    [Fact]
    public void MudDrainsTheBarAndAnEmptyBarFailsTheLevelOnce() {
        Load("2_GamePlay", level: 1);
        Mud(100);
        // 100 frames in the mud leave the bar at 0.9; 910 more fail the level, and after the ad 10
        // more frames do not fail it again.
        Assert.Equal(0.9f, GameObject.Find("MudBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Mud(910);
        Assert.True(Shown("FailPopup"));
        Tap("WatchAd");
        Mud(10);
        Assert.False(Shown("FailPopup"));
    }

    [Fact]
    public void TargetTiltsToNinetyAndComesBackToTen() {
        Load("2_GamePlay", level: 1);
        var target = GameObject.Find("Target").transform;
        Engine.Run(3.1f);
        // The tilt reaches 90 degrees within 3.1 s and is back at 10 after 6 s more.
        Assert.Equal(90, target.eulerAngles.x, 3);
        Engine.Run(6);
        Assert.Equal(10, target.eulerAngles.x, 3);
    }

    [Fact]
    public void AShotAppliesTheTruncatedDamageAndRemovesTheBullet() {
        Load("2_GamePlay", level: 1);
        var target = GameObject.Find("Target");
        var bullet = new GameObject("Bullet").AddComponent<AS_Bullet>();
        bullet.Damage = 25;
        target.GetComponent<Hit_Body>().OnHit(new RaycastHit { point = target.transform.position }, bullet);
        // 25 × 0.5 = 12.5, truncated to 12, takes the HP to 88.
        Assert.Equal(88, target.GetComponent<DamageManager>().HP);
        // The stub's Destroy removes the component at once, so no frame is stepped before this
        // check.
        Assert.Null(bullet.gameObject.GetComponent<AS_Bullet>());
    }
}
