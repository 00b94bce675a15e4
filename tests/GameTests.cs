/*
 * Plays the racing game end to end by typing "press", "drive", "wait" and "key" lines into the
 * host Program. It then checks scene objects by name, saved PlayerPrefs, the shared mixer,
 * Time.timeScale and the console text. The constructor clears the static state that every test
 * shares. Menu tests start from Program.Open("MainMenu"), and race tests jump straight into the
 * race scene through Race. Helpers such as Label and Sprite dereference Find's result, so a
 * missing object fails with a null reference rather than an assertion message.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the host example, typing what a player types.
public class GameTests
{
    /// <summary>
    /// Collects everything the game prints: ads, opened links, locked-button presses and inactive
    /// triggers. Tests search this text.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    /// <summary>
    /// Each test gets a new instance, but the game state is static and outlives it. So prefs, time
    /// scale, the quit and next-level flags, material textures and Console.Out are reset here.
    /// Parallel runs are disabled at assembly level because they would share all of this.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Engine.QuitRequested = false;
        AdsManager.IsNextLevelClicked = false;
        // Clears the main texture of every shared material, so texture assertions only see what
        // the current level assigned.
        foreach (var material in Scenes.Materials) material.SetTexture("_MainTex", null);
        System.Console.SetOut(printed);
    }

    static void Do(params string[] lines)
    {
        foreach (var line in lines) Program.Do(line);
    }

    /// <summary>
    /// Sets Level and Car the way the menu would, then opens the race scene "First" directly,
    /// skipping the menu and the loading delay.
    /// </summary>
    static void Race(int level, int car = 1)
    {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Car", car);
        Program.Open("First");
    }

    /// <summary>
    /// The three checkpoints, then the finish: the only order that counts as a lap.
    /// </summary>
    static void Lap() => Do("drive checkCollider1", "drive checkCollider2", "drive checkCollider3", "drive FinishCollider");

    static GameObject Find(string name) => GameObject.Find(name);
    static string Label(string name) => Find(name).GetComponent<Text>().text;
    static string Sprite(string name) => Find(name).GetComponent<Image>().sprite.name;
    /// <summary>
    /// Reads the child's own active flag. The parent must exist, or Find returns null and this
    /// throws.
    /// </summary>
    static bool Shown(string parent, string child) => Find(parent).transform.FindChild(child).gameObject.activeSelf;

    static float Music()
    {
        // The mixer is shared across scene opens within a test. A name that was never set reads 0,
        // because the dictionary lookup yields the default.
        Scenes.Mixer.GetFloat("music", out var music);
        return music;
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.001f, expected + " != " + actual);

    [Fact]
    public void OpeningTheMenuResetsTimeAndRestoresTheSavedSound()
    {
        // Time is stopped first, to show that opening the menu restarts it.
        Time.timeScale = 0;
        PlayerPrefs.SetInt("Sound", 2);
        Program.Open("MainMenu");
        Assert.Equal(1, Time.timeScale);
        // Sound 2 means music at 0 with the soundOn sprite; Sound 1 means -80 with soundOff.
        Assert.Equal(0, Music());
        Assert.Equal("soundOn", Sprite("Sound"));
        PlayerPrefs.SetInt("Sound", 1);
        Program.Open("MainMenu");
        Assert.Equal(-80, Music());
        Assert.Equal("soundOff", Sprite("Sound"));
        // With no saved Sound, the menu shows soundOn but leaves the mixer at the -80 set by the
        // previous open.
        PlayerPrefs.DeleteAll();
        Program.Open("MainMenu");
        Assert.Equal(-80, Music());
        Assert.Equal("soundOn", Sprite("Sound"));
    }

    [Fact]
    public void SavedLevelsUnlockTheirButtons()
    {
        // Level unlocks are "T" strings under spelled-out keys. Level 4 opens while level 3 stays
        // locked, so unlocks are not checked in sequence.
        PlayerPrefs.SetString("LevelTwo", "T");
        PlayerPrefs.SetString("LevelFour", "T");
        Program.Open("MainMenu");
        Do("press OnPlayClick", "press onCarPanelNextclick");
        Assert.False(Shown("Level2", "LockImage"));
        Assert.True(Shown("Level3", "LockImage"));
        Do("press openLevel 3");
        // A locked button is not invoked; the press is only reported on the console.
        Assert.Contains("button openLevel 3 is locked", printed.ToString());
        Do("press openLevel 4");
        Assert.Equal(4, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void PlayOpensTheCarSelectionWithCarOne()
    {
        Program.Open("MainMenu");
        Do("press OnPlayClick");
        Assert.Null(Find("MainMenuPanel"));
        Assert.NotNull(Find("CarSelectPanel"));
        Assert.NotNull(Find("Car1(Clone)"));
        Assert.True(Find("Select").GetComponent<Button>().interactable);
    }

    [Fact]
    public void BrowsingShowsEachCarWithItsLockArrowsAndStats()
    {
        // Only car three's unlock is saved. Car one shows as selectable without any key.
        PlayerPrefs.SetString("CarThreeUnlock", "T");
        Program.Open("MainMenu");
        Do("press OnPlayClick");
        // Next walks 2, 3, 4, 5 and wraps back to 1; Back walks the same ring in reverse.
        foreach (var car in new[] { 2, 3, 4, 5, 1 })
        {
            Do("press onNextBtnClick");
            AssertShownCar(car);
        }
        foreach (var car in new[] { 5, 4, 3, 2, 1 })
        {
            Do("press onBackCarClick");
            AssertShownCar(car);
        }
    }

    static void AssertShownCar(int car)
    {
        // Exactly one car preview clone exists at any time.
        Assert.Equal($"Car{car}(Clone)", Assert.Single(Engine.All(), o => o.name.StartsWith("Car") && o.name.EndsWith("(Clone)")).name);
        var locked = car == 2 || car > 3;
        Assert.Equal(locked, Shown("CarSelectPanel", "LockImage"));
        Assert.Equal(!locked, Find("Select").GetComponent<Button>().interactable);
        // The arrows show the neighbouring cars, wrapping around. For car 5, Next is 5 % 5 + 1 =
        // car1; for car 1, Previous is (1 + 3) % 5 + 1 = car5.
        Assert.Equal("car" + (car % 5 + 1), Sprite("Next"));
        Assert.Equal("car" + ((car + 3) % 5 + 1), Sprite("Previous"));
        Assert.Equal(new[] { "180", "200", "220", "240", "260" }[car - 1], Label("Speed"));
        Assert.Equal(new[] { "20", "35", "45", "60", "75" }[car - 1], Label("Handling"));
        // The slider clamps to its range, so a value of 75 here also proves its maximum is at
        // least 75.
        Assert.Equal(new[] { 20, 35, 45, 60, 75 }[car - 1], Find("HandlingSlider").GetComponent<Slider>().value);
    }

    [Fact]
    public void ChoosingACarSavesItAndOpensTheLevels()
    {
        PlayerPrefs.SetString("CarThreeUnlock", "T");
        Program.Open("MainMenu");
        Do("press OnPlayClick", "press onNextBtnClick", "press onNextBtnClick", "press onCarPanelNextclick");
        Assert.Equal(3, PlayerPrefs.GetInt("Car"));
        // Choosing a car removes its preview and saves the car number.
        Assert.Null(Find("Car3(Clone)"));
        Assert.False(Shown("CarSelectPanel", "LockImage"));
        Assert.NotNull(Find("LevelPanel"));
    }

    [Fact]
    public void ALockedCarCannotBeChosen()
    {
        Program.Open("MainMenu");
        Do("press OnPlayClick", "press onNextBtnClick", "press onCarPanelNextclick");
        Assert.Contains("button onCarPanelNextclick is locked", printed.ToString());
        // GetInt reads 0 for a key never saved, so the locked car 2 left Car unset.
        Assert.Equal(0, PlayerPrefs.GetInt("Car"));
        Assert.Null(Find("LevelPanel"));
    }

    [Fact]
    public void BackLeavesTheCarAndLevelPanels()
    {
        Program.Open("MainMenu");
        Do("press OnPlayClick", "press OnCarPanelBackClick");
        Assert.NotNull(Find("MainMenuPanel"));
        Assert.Null(Find("CarSelectPanel"));
        Assert.Null(Find("Car1(Clone)"));
        Do("press OnPlayClick", "press onCarPanelNextclick", "press OnLevelsPanelBackClick");
        Assert.Null(Find("LevelPanel"));
        // Back from the levels returns to car selection and recreates the preview car.
        Assert.NotNull(Find("Car1(Clone)"));
    }

    [Fact]
    public void StartingALevelShowsLoadingThenAnAdThenTheRace()
    {
        Program.Open("MainMenu");
        Do("press OnPlayClick", "press onCarPanelNextclick", "press openLevel 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.NotNull(Find("LoadingPanel"));
        // Timeline after pressing level 1: no ad at 0.75 s and an ad by 1.0 s. The menu is still
        // showing at 2.75 s, and the race scene is open by 3.0 s.
        Do("wait 0.75");
        Assert.DoesNotContain("ad: interstitial", printed.ToString());
        Do("wait 0.25");
        Assert.Contains("ad: interstitial", printed.ToString());
        Do("wait 1.75");
        Assert.Equal("MainMenu", Engine.SceneName);
        Do("wait 0.25");
        Assert.Equal("First", Engine.SceneName);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutesAndIsRestoredNextLaunch()
    {
        Program.Open("MainMenu");
        Do("press musicOnff");
        Assert.Equal(-80, Music());
        Assert.Equal("soundOff", Sprite("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Program.Open("MainMenu");
        Assert.Equal("soundOff", Sprite("Sound"));
        Do("press musicOnff");
        Assert.Equal(0, Music());
        Assert.Equal("soundOn", Sprite("Sound"));
        Assert.Equal(2, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void EscapeAsksToQuitAndYesQuits()
    {
        Program.Open("MainMenu");
        Do("key Escape");
        Assert.NotNull(Find("QuitPanel"));
        Do("press OnYesNoBtnClick 0");
        Assert.Null(Find("QuitPanel"));
        Assert.False(Engine.QuitRequested);
        Do("key Escape", "press OnYesNoBtnClick 1");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RateUsAndMoreGamesOpenTheirStorePages()
    {
        Program.Open("MainMenu");
        Do("press OnRateUsClick", "press OnAdGameBtnClick");
        // Rate Us prints a market: link and More Games prints an https store page.
        Assert.Contains("open market://details?id=com.example.racing.game.free", printed.ToString());
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.turbo.racing.game", printed.ToString());
    }

    [Fact]
    public void OnlyTheChosenCarIsShownInTheRace()
    {
        Race(1, car: 3);
        foreach (var car in new[] { 1, 2, 3, 4, 5 }) Assert.Equal(car == 3, Shown("Car", "car" + car));
    }

    [Theory]
    [InlineData(1, "0/2", 40, "e", "e", "sky1", 1f, 1f)]
    [InlineData(2, "0/4", 35, "a", "b", "sky2", 1f, 1f)]
    [InlineData(3, "0/4", 35, "c", "c", "sky1", 0.5f, 0.2f)]
    [InlineData(4, "0/6", 30, "d", "d", "sky3", 1f, 1f)]
    [InlineData(5, "0/6", 30, "c", "c", "sky4", 1f, 0.2f)]
    public void EachLevelSetsUpItsTrack(int level, string laps, int seconds, string texture, string fifthTexture, string sky, float light, float ambient)
    {
        Race(level);
        var car = Find("Car").transform;
        // Only levels above 1 are checked for a start marker, StartLevel2 to StartLevel5.
        if (level > 1) Assert.Equal(Find("StartLevel" + level).transform.position, car.position);
        // The null-conditional turns a cleared texture into null. Slots 0 and 4 differ only on
        // level 2.
        Assert.Equal(texture, Scenes.Materials[0].GetTexture("_MainTex")?.name);
        Assert.Equal(fifthTexture, Scenes.Materials[4].GetTexture("_MainTex")?.name);
        Assert.Equal(sky, RenderSettings.skybox.name);
        Assert.Equal(light, Find("Directional Light").GetComponent<Light>().intensity);
        Assert.Equal(ambient, RenderSettings.ambientIntensity);
        Assert.Equal(level == 2, Shown("Car", "Snow"));
        Assert.Equal(level == 5, Shown("Car", "Rain"));
        Assert.NotNull(Find("Level" + new[] { "One", "Two", "Three", "Four", "Five" }[level - 1] + "Resources(Clone)"));
        Assert.NotNull(Find("water(Clone)"));
        // At the start only checkCollider1 exists; the later triggers appear one at a time.
        Assert.Null(Find("checkCollider2"));
        Assert.Null(Find("checkCollider3"));
        Assert.Null(Find("FinishCollider"));
        Assert.Equal(laps, Label("Laps"));
        Do("drive checkCollider1", "wait 1");
        // Level 1 trace: 49 after one second of the 50 start, plus its 40 for the first
        // checkpoint, gives 89.
        Assert.Equal((49 + seconds).ToString(), Label("LapTime"));
    }

    [Fact]
    public void CheckpointsInOrderMakeALap()
    {
        Race(1);
        Assert.Equal("0/2", Label("Laps"));
        Lap();
        Do("wait 1");
        Assert.DoesNotContain("no active trigger", printed.ToString());
        // 169 = 50 + 3 × 40 − 1: each of the three checkpoints adds 40 and the finish adds
        // nothing.
        Assert.Equal("169", Label("LapTime"));
        Assert.Equal("1/2", Label("Laps"));
        // After the finish, the lap starts over with only the first checkpoint active.
        Assert.NotNull(Find("checkCollider1"));
        Assert.Null(Find("FinishCollider"));
        Lap();
        Assert.Equal("2/2", Label("Laps"));
    }

    [Fact]
    public void CheckpointsOutOfOrderCountNothing()
    {
        Race(1);
        // Misses: checkCollider2, checkCollider3 and FinishCollider before any lap, then the
        // repeated checkCollider1, then checkCollider3 while checkCollider2 is due. That makes 5;
        // only the first checkCollider1 counts, giving 89.
        Do("drive checkCollider2", "drive checkCollider3", "drive FinishCollider", "drive checkCollider1", "drive checkCollider1", "drive checkCollider3", "wait 1");
        Assert.Equal(5, printed.ToString().Split("no active trigger").Length - 1);
        Assert.Equal("89", Label("LapTime"));
        Assert.Equal("0/2", Label("Laps"));
    }

    [Fact]
    public void TheCountdownEndsInGameOver()
    {
        Race(1);
        Do("wait 1");
        Assert.Equal("49", Label("LapTime"));
        // The timer reaches 0 at 50 s. GameOver appears within two more seconds, with time stopped
        // and an ad.
        Do("wait 49");
        Assert.Equal("0", Label("LapTime"));
        Assert.Null(Find("GameOver"));
        Do("wait 2");
        Assert.NotNull(Find("GameOver"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("ad: Heyzap", printed.ToString());
    }

    [Theory]
    [InlineData(1, 2, "Two", 2)]
    [InlineData(2, 4, "Three", 3)]
    [InlineData(3, 4, "Four", 4)]
    [InlineData(4, 6, "Five", 5)]
    [InlineData(5, 6, null, 5)]
    public void TheLastLapUnlocksTheNextLevelAndCar(int level, int laps, string next, int saved)
    {
        Race(level);
        // Laps per level: 2, 4, 4, 6, 6.
        for (var lap = 0; lap < laps; lap++) Lap();
        // The saved Level moves to the next one, except level 5, which stays at 5.
        Assert.Equal(saved, PlayerPrefs.GetInt("Level"));
        if (next != null)
        {
            Assert.Equal("T", PlayerPrefs.GetString("Level" + next));
            Assert.Equal("T", PlayerPrefs.GetString("Car" + next + "Unlock"));
        }
        else
        {
            // Finishing the last level writes the prefs file with only the two ints Race saved, so
            // no unlock strings are added.
            Assert.Equal(new[] { "Level = 5", "Car = 1" }, File.ReadAllLines("PlayerPrefs.txt"));
        }
        Assert.Null(Find("LevelComplete"));
        // LevelComplete appears within three seconds of the final lap, with time stopped.
        Do("wait 3");
        Assert.NotNull(Find("LevelComplete"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("ad: Unity video", printed.ToString());
    }

    [Fact]
    public void ControlsCycleSteerTiltTouch()
    {
        Race(1);
        // The control buttons cycle Steer, Tilt, Touch and back, with one shown at a time.
        Do("press OnSteerClick");
        Assert.Null(Find("Steer"));
        Assert.NotNull(Find("Tilt"));
        Do("press OntiltClick");
        Assert.Null(Find("Tilt"));
        Assert.NotNull(Find("Touch"));
        Do("press OntouchClick");
        Assert.Null(Find("Touch"));
        Assert.NotNull(Find("Steer"));
    }

    [Fact]
    public void PauseStopsTheCountdownUntilResume()
    {
        Race(1);
        Do("press OnPause");
        Assert.NotNull(Find("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("ad: Unity video", printed.ToString());
        // While paused, five seconds leave the timer at 50. After resuming, one second takes it to
        // 49.
        Do("wait 5");
        Assert.Equal("50", Label("LapTime"));
        Do("press OnResume", "wait 1");
        Assert.Null(Find("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("49", Label("LapTime"));
    }

    [Fact]
    public void ReplayStepsBackALevelAndTheMenuGoesThroughLoading()
    {
        Race(1);
        Lap();
        Lap();
        // Winning level 1 saved Level 2; OnReplay sets it back to 1 and restarts with the lap
        // count reset.
        Do("wait 3", "press OnReplay");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("0/2", Label("Laps"));
        Do("press OnPause", "press OnReplay");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Null(Find("PausePanel"));
        // 52 seconds covers the 50-second countdown plus the delay before GameOver.
        Do("wait 52", "press OnGameOverRplay");
        Assert.Null(Find("GameOver"));
        Assert.Equal(1, Time.timeScale);
        Do("press OnPause", "press OnMainMenu");
        // Going to the main menu passes through the Loading scene and reaches MainMenu within a
        // second.
        Assert.Equal("Loading", Engine.SceneName);
        Do("wait 1");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.NotNull(Find("MainMenuPanel"));
    }

    [Fact]
    public void NextLevelOpensTheMenuOnItsLevelPanel()
    {
        Race(1);
        Lap();
        Lap();
        Do("wait 3", "press OnNextLevelBtnClick");
        Assert.Equal("MainMenu", Engine.SceneName);
        // The menu opens straight onto the level panel, and the flag reads false afterwards.
        Assert.False(AdsManager.IsNextLevelClicked);
        Assert.Null(Find("MainMenuPanel"));
        Assert.NotNull(Find("LevelPanel"));
    }

    [Fact]
    public void TheLightButtonTogglesItsSprite()
    {
        Race(1);
        Do("press onLightBtnClick");
        Assert.Equal("lightOff", Sprite("LightButton"));
        Do("press onLightBtnClick");
        Assert.Equal("lightOn", Sprite("LightButton"));
    }

    [Fact]
    public void TheCheckPointTimerCountsDownAndGainsFiftyOnEntry()
    {
        Race(1);
        Do("wait 2", "drive CheckPoint");
        // After two seconds and entering the checkpoint it reads 98, then it counts down one per
        // second.
        Assert.Equal("98", Label("CheckPointTime"));
        Do("wait 1");
        Assert.Equal("97", Label("CheckPointTime"));
    }

    [Fact]
    public void TheRoadGetsItsTexture()
    {
        Race(1);
        Assert.Equal("asphalt", Scenes.Materials[7].GetTexture("_MainTex").name);
    }

    [Fact]
    public void TheCameraFacesAndOrbitsThePreview()
    {
        Program.Open("MainMenu");
        var camera = Find("Main Camera").transform;
        var before = camera.position;
        Do("wait 10");
        // Ten seconds turn the camera 30° about the downward axis, 3° per second. Its forward
        // vector equals the unit vector towards the origin, so it keeps looking at the preview.
        Near(Quaternion.AngleAxis(30, -Vector3.up) * before, camera.position);
        Near(-camera.position * (1 / camera.position.magnitude), camera.rotation * new Vector3(0, 0, 1));
    }

    [Fact]
    public void ThePreviewSpinsInPlace()
    {
        Program.Open("MainMenu");
        var preview = Find("CarPreview").transform;
        var before = preview.rotation * new Vector3(0, 0, 1);
        Do("wait 3");
        // Three seconds turn the preview 90°, 30° per second, while it stays at the origin.
        Near(Quaternion.AngleAxis(90, -Vector3.up) * before, preview.rotation * new Vector3(0, 0, 1));
        Near(new Vector3(), preview.position);
    }
}
