// The host example: it plays the engine's part for the game (its scenes, its frame loop and a
// player's typed commands, one a line, as README lists them).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Commands = "press HANDLER [N], key KEY, drive TRIGGER, wait SECONDS, show, quit";

    public static void Main()
    {
        // The Loading scene asks for MainMenu while it is built, so the frame Open runs already
        // loads the main menu and starts its scripts.
        Open("Loading");
        // Commands run until quit is asked for or input ends, when ReadLine gives null.
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Do(line);
    }

    // Loads the scene as the engine does and runs its first frame.
    public static void Open(string scene)
    {
        // Registering again replaces each scene and level prefab under the same name.
        Scenes.Register();
        Engine.Load(scene);
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // Runs of spaces drop out: "  wait   2" gives wait and rest "2"; an empty line has no
        // words and takes the null case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var rest = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "press":
                Press(rest);
                break;
            // A failed parse falls to the default: "key escape" is not understood, as names match
            // case-sensitively.
            case "key" when Enum.TryParse(rest, out KeyCode key):
                Engine.Press(key);
                break;
            case "drive":
                if (!Engine.Trigger(GameObject.Find("Car"), GameObject.Find(rest))) Console.WriteLine("no active trigger " + rest);
                break;
            // Frames are whole, rounded up: wait 1 runs 8 frames of 0.125 seconds, wait 0.2 runs
            // 2, and zero or less runs none.
            case "wait" when float.TryParse(rest, out var seconds):
                Engine.Run(seconds);
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("not understood: " + line + " (commands: " + Commands + ")");
                break;
        }
    }

    // Clicks a button on screen by what its OnClick calls; a disabled or non-interactable button
    // does nothing.
    static void Press(string click)
    {
        var shown = Engine.All().Where(o => o.activeInHierarchy).ToList();
        // The OnClick string must match the whole rest, argument included: "press openLevel 2"
        // needs a button set to "openLevel 2".
        var buttons = shown.Select(o => o.GetComponent<Button>()).Where(b => b && b.onClick == click).ToList();
        if (!buttons.Any(b => b.enabled && b.interactable))
        {
            Console.WriteLine(buttons.Count == 0 ? "no button " + click + " on screen" : "button " + click + " is locked");
            return;
        }
        var call = click.Split(' ');
        // The handler runs on the first active script with a public method of that name, not
        // necessarily the button's; "openLevel 2" calls openLevel(2), each further word parsed as
        // an int.
        var script = shown.SelectMany(o => o.components.OfType<MonoBehaviour>()).First(s => s.GetType().GetMethod(call[0]) != null);
        Engine.Send(script, call[0], call.Skip(1).Select(a => (object)int.Parse(a)).ToArray());
        Engine.Frame();
    }

    static void Show()
    {
        Scenes.Mixer.GetFloat("music", out var music);
        Console.WriteLine($"scene {Engine.SceneName}, timeScale {Time.timeScale}, music {music}, skybox {RenderSettings.skybox?.name}, ambient {RenderSettings.ambientIntensity}");
        Console.WriteLine("textures: " + string.Join(", ", Scenes.Materials.Select(m => m.name + " " + (m.GetTexture("_MainTex")?.name ?? "-"))));
        foreach (var o in Engine.All().Where(o => o.activeInHierarchy)) Console.WriteLine(Describe(o));
        Console.WriteLine("saved: " + (File.Exists(PlayerPrefs.FilePath) ? string.Join(", ", File.ReadAllLines(PlayerPrefs.FilePath)) : "nothing"));
    }

    /// <summary>
    /// Each ancestor indents two spaces and components add their parts in order, so the Speed label
    /// first prints as "    Speed "180"" when its panel is shown; an Image without a sprite adds
    /// nothing.
    /// </summary>
    static string Describe(GameObject o)
    {
        var line = o.name;
        for (var parent = o.transform.parent; parent; parent = parent.parent) line = "  " + line;
        foreach (var component in o.components)
        {
            line += component switch
            {
                Text text => " \"" + text.text + "\"",
                Slider slider => " value " + slider.value,
                Image image when image.sprite => " sprite " + image.sprite.name,
                Button button => " [" + button.onClick + (button.enabled && button.interactable ? "]" : ", locked]"),
                Light light => " intensity " + light.intensity,
                Moving or Rotate or GamePlay => " at " + o.transform.position + " rotation " + o.transform.rotation,
                _ => ""
            };
        }
        return line;
    }
}
