// The host example's scenes and prefabs, built as the engine would load them, with the scripts'
// public fields wired as the scenes set them. Art is a blank placeholder named for what it is.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    // Assets outlast scene loads: a texture set on a material stays until it is set again.
    public static readonly Material[] Materials = Assets<Material>("mat1 mat2 mat3 mat4 mat5 mat6 mat7 road");
    /// <summary>
    /// The one mixer: LevelManager gets it as audi and Show reads its music value.
    /// </summary>
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };
    static readonly Material[] Skies = Assets<Material>("sky1 sky2 sky3 sky4");
    static readonly Texture[] Textures = Assets<Texture>("a b c d e f g asphalt");
    /// <summary>
    /// Order fixes the indexes used below: 0 to 4 are the cars, 5 and 6 the sound icons, 7 and 8
    /// the light icons.
    /// </summary>
    static readonly Sprite[] Sprites = Assets<Sprite>("car1 car2 car3 car4 car5 soundOn soundOff lightOn lightOff");

    /// <summary>
    /// One blank asset per space-separated name, in order.
    /// </summary>
    static T[] Assets<T>(string names) where T : Object, new() => names.Split(' ').Select(n => new T { name = n }).ToArray();

    public static void Register()
    {
        Engine.Scenes["Loading"] = Loading;
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["First"] = First;
        // Each level gets a prefab such as LevelOneResources holding Start, checkCollider1 to 3
        // tagged checkPoint1 to 3, and FinishCollider tagged Finish.
        foreach (var level in new[] { "One", "Two", "Three", "Four", "Five" })
        {
            var resources = new GameObject("Level" + level + "Resources");
            MakeCollider("Start", resources, "Untagged");
            MakeCollider("checkCollider1", resources, "checkPoint1");
            MakeCollider("checkCollider2", resources, "checkPoint2");
            MakeCollider("checkCollider3", resources, "checkPoint3");
            MakeCollider("FinishCollider", resources, "Finish");
            // AddPrefab takes it out of the scene, so loads never destroy it and it is never shown
            // or updated; only Resources.Load reaches it by name.
            Engine.AddPrefab(resources);
        }
    }

    // The splash screen: it opens the main menu.
    static void Loading()
    {
        Ads();
        Make("Splash");
        // This only marks MainMenu as pending; it loads at the start of the next frame, before any
        // script here gets Start.
        Application.LoadLevel("MainMenu");
    }

    static void MainMenu()
    {
        Ads();
        var canvas = Make("Canvas");
        // Only this panel starts shown; the car-select, level, loading and quit panels start
        // hidden.
        var main = Make("MainMenuPanel", canvas);
        MakeButton("OnPlayClick", main, "Play");
        var sound = MakeButton("musicOnff", main, "Sound", Sprites[5]);
        MakeButton("OnRateUsClick", main, "RateUs");
        MakeButton("OnAdGameBtnClick", main, "MoreGames");

        var cars = Make("CarSelectPanel", canvas, false);
        // This Select button and the lock image are shared: CarsSelection and LevelManager each
        // hold both.
        var select = MakeButton("onCarPanelNextclick", cars, "Select");
        MakeButton("OnCarPanelBackClick", cars, "Back");
        var lockImage = Make("LockImage", cars, false);
        var selection = Make("CarsSelection").AddComponent<CarsSelection>();
        selection.nextCarbtn = MakeButton("onNextBtnClick", cars, "Next", Sprites[1]);
        selection.previousCarbtn = MakeButton("onBackCarClick", cars, "Previous", Sprites[4]);
        // Each label starts with its slider's value: speed 180 of at most 300, handling 20 of at
        // most 100.
        selection.speedSlider = MakeSlider("SpeedSlider", cars, 180, 300);
        selection.speed = MakeLabel("Speed", cars, "180");
        selection.handlingSlider = MakeSlider("HandlingSlider", cars, 20, 100);
        selection.handle = MakeLabel("Handling", cars, "20");
        selection.car1 = Sprites[0];
        selection.car2 = Sprites[1];
        selection.car3 = Sprites[2];
        selection.car4 = Sprites[3];
        selection.car5 = Sprites[4];
        selection.lockImage = lockImage;
        selection.SelectCarBtn = select;

        var levels = Make("LevelPanel", canvas, false);
        MakeButton("openLevel 1", levels, "Level1");
        var manager = Make("LevelManager").AddComponent<LevelManager>();
        // Level 1 stays open and levels 2 to 5 are built locked, so levelButton[i] is level i + 2.
        manager.levelButton = new[] { 2, 3, 4, 5 }.Select(n => LockedLevel(n, levels)).ToArray();
        MakeButton("OnLevelsPanelBackClick", levels, "Back");
        selection.levelPanel = manager.levelPanel = levels;
        manager.loadingPanel = Make("LoadingPanel", canvas, false);
        manager.mainMenuPanel = main;
        manager.CarSelectPanel = cars;
        // Its two buttons call OnYesNoBtnClick with 0 and 1, as Press parses each word after the
        // handler as an int.
        manager.QuitPanel = Panel("QuitPanel", canvas, "OnYesNoBtnClick 0", "OnYesNoBtnClick 1");
        manager.lockImage = lockImage;
        manager.carSelectBtn = select;
        manager.audi = Mixer;
        manager.sound = sound;
        manager.soundOn = Sprites[5];
        manager.soundOff = Sprites[6];

        var preview = Make("CarPreview");
        preview.AddComponent<Rotate>();
        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 2, -6);
        // The camera's Moving script targets the rotating car preview.
        camera.AddComponent<Moving>().target = preview;
    }

    static Button LockedLevel(int level, GameObject panel)
    {
        var button = MakeButton("openLevel " + level, panel, "Level" + level);
        Make("LockImage", button.gameObject);
        // A disabled button is locked for Press and marked ", locked" by Describe; its LockImage
        // child stays shown.
        button.enabled = false;
        return button;
    }

    static void First()
    {
        Ads();
        // RenderSettings outlasts loads, so each load of this scene resets sky and ambient light.
        RenderSettings.skybox = Skies[0];
        RenderSettings.ambientIntensity = 1;
        // The car is a root collider named and tagged Car, which the drive command finds by name;
        // the five car objects hang under it hidden.
        var car = MakeCollider("Car", null, "Car");
        var play = car.AddComponent<GamePlay>();
        var hud = Make("HUD");
        var ui = hud.AddComponent<PlayUI>();
        ui.car1 = Make("car1", car, false);
        ui.car2 = Make("car2", car, false);
        ui.car3 = Make("car3", car, false);
        ui.car4 = Make("car4", car, false);
        ui.car5 = Make("car5", car, false);
        Make("Snow", car, false);
        Make("Rain", car, false);
        ui.steer = Panel("Steer", hud, "OnSteerClick");
        // Panel hides what it makes, so Steer is shown again here while Tilt and Touch stay
        // hidden.
        ui.steer.SetActive(true);
        ui.tilt = Panel("Tilt", hud, "OntiltClick");
        ui.touch = Panel("Touch", hud, "OntouchClick");
        MakeButton("OnPause", hud, "Pause");
        ui.pausePanel = Panel("PausePanel", hud, "OnResume", "OnReplay", "OnMainMenu");
        ui.lightBtn = MakeButton("onLightBtnClick", hud, "LightButton", Sprites[7]);
        ui.a = Sprites[7];
        ui.b = Sprites[8];

        play.laptimeText = MakeLabel("LapTime", hud, "50");
        play.lapsLeft = MakeLabel("Laps", hud, "");
        play.levelComplete = Panel("LevelComplete", hud, "OnReplay", "OnNextLevelBtnClick", "OnMainMenu");
        play.GameOver = Panel("GameOver", hud, "OnGameOverRplay", "OnMainMenu");
        // Each marker faces its heading about up: 90 degrees gives the rotation (0, 0.71, 0,
        // 0.71), the sine and cosine of half the angle.
        play.levelTwoPos = Marker("StartLevel2", new Vector3(120, 0, 40), 90);
        play.levelThreePos = Marker("StartLevel3", new Vector3(-80, 0, 150), 180);
        play.levelFourPos = Marker("StartLevel4", new Vector3(200, 0, -60), 270);
        play.levelFivePos = Marker("StartLevel5", new Vector3(-150, 0, -120), 45);
        play.dirLight = Make("Directional Light").AddComponent<Light>();
        play.mat1 = Materials[0];
        play.mat2 = Materials[1];
        play.mat3 = Materials[2];
        play.mat4 = Materials[3];
        play.mat5 = Materials[4];
        play.mat6 = Materials[5];
        play.mat7 = Materials[6];
        play.sky1 = Skies[0];
        play.sky2 = Skies[1];
        play.sky3 = Skies[2];
        play.sky4 = Skies[3];
        play.a = Textures[0];
        play.b = Textures[1];
        play.c = Textures[2];
        play.d = Textures[3];
        play.e = Textures[4];
        play.f = Textures[5];
        play.g = Textures[6];

        var road = Make("Road").AddComponent<ChangeTextures>();
        road.mat1 = Materials[7];
        road.a = Textures[7];
        // The drive command can reach this untagged collider and its CheckPoint script by name.
        var checkPoint = MakeCollider("CheckPoint", null, "Untagged");
        checkPoint.AddComponent<CheckPoint>().laptimeText = MakeLabel("CheckPointTime", checkPoint, "50");
    }

    // Each scene holds the ads object; the first one is kept and later copies remove themselves.
    static void Ads() => Make("AdsManager").AddComponent<AdsManager>();

    /// <summary>
    /// SetActive wakes the object's scripts, but while a scene loads waking waits until the whole
    /// scene is built, and an inactive object's scripts wait until it is shown.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        if (parent) made.transform.SetParent(parent.transform);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// The collider is what lets Engine.Trigger accept the object.
    /// </summary>
    static GameObject MakeCollider(string name, GameObject parent, string tag)
    {
        var made = Make(name, parent);
        made.tag = tag;
        made.AddComponent<Collider>();
        return made;
    }

    /// <summary>
    /// Without a name the object takes its handler's, as every Panel button does; the Image comes
    /// first, so Describe prints the sprite before the button.
    /// </summary>
    static Button MakeButton(string onClick, GameObject parent, string name = null, Sprite sprite = null)
    {
        var made = Make(name ?? onClick, parent);
        made.AddComponent<Image>().sprite = sprite;
        var button = made.AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    // A hidden panel with a button for each handler.
    static GameObject Panel(string name, GameObject parent, params string[] clicks)
    {
        // The panel starts hidden, so its buttons are off screen for Press until a script shows
        // it.
        var panel = Make(name, parent, false);
        foreach (var click in clicks) MakeButton(click, panel);
        return panel;
    }

    static Text MakeLabel(string name, GameObject parent, string text)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Slider MakeSlider(string name, GameObject parent, float value, float max)
    {
        var slider = Make(name, parent).AddComponent<Slider>();
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    static GameObject Marker(string name, Vector3 position, float heading)
    {
        var marker = Make(name);
        marker.transform.position = position;
        marker.transform.rotation = Quaternion.AngleAxis(heading, Vector3.up);
        return marker;
    }
}
