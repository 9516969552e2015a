// The host's part: starts the game and turns typed commands into the player's clicks, keys and
// touches, as the scene's buttons, sliders and dropdowns would call the game's handlers.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static void Start()
    {
        // Invariant culture makes the "F2" numbers in Show, and any number formatted without a
        // culture, use a dot, so "0.50" never prints as "0,50".
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Player.Reset();
        Player.AddScene("Menu", Scenes.Menu);
        Player.AddScene("Simulation", Scenes.Simulation);
        SceneManager.LoadScene(0);
        Player.Frame();
    }

    /// <summary>
    /// Runs one command: the first word picks the action, and the second is kept both as text in
    /// arg and as a number in value. Exceptions are printed as their message, so a bad line never
    /// ends the read loop.
    /// </summary>
    public static void Run(string line, TextWriter output)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : "";
        // The parse result is not checked: a missing or non-numeric argument leaves value at 0, so
        // "speed abc" moves the slider to 0. The cast under frames then truncates, so "frames 2.9"
        // runs 2.
        float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        try
        {
            switch (words[0])
            {
                case "frames": Player.Frames((int)value); break;
                case "show": Show(output); break;
                // The option is selected before the handler runs, in the order a dropdown's change
                // event would follow.
                case "planet": Choose("PlanetDropdown", arg); Find<GameController>().PlanetDropDownChanged(); break;
                case "spawn": Choose("SpawnDropdown", arg); Find<GameController>().SpawnDropDownChanged(); break;
                case "trails":
                    // Only the exact word "on" means on; "On" or no argument means off. The toggle
                    // is set first so that it matches what the handler is told.
                    Find<Toggle>("TrailsToggle").isOn = arg == "on";
                    Find<GameController>().TrailsOnOff(arg == "on");
                    break;
                case "music":
                    var music = Find<MusicOnOrOff>();
                    music.toggle.isOn = arg == "on";
                    music.SetMusic(arg == "on");
                    break;
                case "menu": Find<MenuModule>().OpenClose(); break;
                case "speed": Find<MenuItem>("Speed").slider.value = value; Find<MenuModule>().SpeedSliderFinish(); break;
                case "mass": Find<MenuItem>("Mass").slider.value = value; Find<MenuModule>().MassSliderFinish(); break;
                // The button is not used: the lookup only makes the command fail when no active
                // object named Speed+ carries a Button.
                case "faster": Find<Button>("Speed+"); Find<MenuModule>().IncDecSpeed(value); break;
                case "heavier": Find<Button>("Mass+"); Find<MenuModule>().IncDecMass(value); break;
                case "timescale": Find<TimeStepSetter>().SetTimeScale(value); break;
                case "physics": Find<TimeStepSetter>().ChangePhysicsTimeScaleNormalized(value); break;
                case "distance": Find<CameraController>().SetDistance(value); break;
                case "pause": Find<Pause>().SetTimeScale(0); break;
                case "resume": Find<Pause>().SetTimeScale(1); break;
                // The Simulation scene holds two SceneLoaders, Back and Restart, so each loader is
                // found by its object's name.
                case "play": Find<SceneLoader>("Play").LoadScene(); break;
                case "back": Find<SceneLoader>("Back").LoadScene(0); break;
                case "restart": Find<SceneLoader>("Restart").RestartScene(); break;
                case "privacy": Find<OpenPrivacyUrl>().OpenUrl(); break;
                // Enum.Parse is case-sensitive here, unlike the phase parse under touch: "key
                // Space" works, and "key space" prints the parse error.
                case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(arg)); Player.Frame(); break;
                // Axis runs no frame. The value stays set until the next axis command, and a
                // missing third word prints an index error.
                case "axis": Input.axes[arg] = float.Parse(words[2], CultureInfo.InvariantCulture); break;
                case "touch":
                    // Example: "touch 120 340 began" gives a touch at (120, 340) that is present
                    // for one Player.Frame call only.
                    Input.touches = new[] { new Touch { position = new Vector2(value, float.Parse(words[2], CultureInfo.InvariantCulture)),
                        phase = Enum.Parse<TouchPhase>(words[3], true) } };
                    Player.Frame();
                    Input.touches = new Touch[0];
                    break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            output.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Returns the first match on any active object; otherwise Run prints the type's name, as in
    /// "no MenuModule in this scene".
    /// </summary>
    static T Find<T>() where T : Object =>
        Object.FindObjectOfType<T>() ?? throw new InvalidOperationException("no " + typeof(T).Name + " in this scene");

    static T Find<T>(string name) =>
        GameObject.Find(name) is GameObject go && go.GetComponent<T>() is T found ? found : throw new InvalidOperationException("nothing named " + name + " in this scene");

    static void Choose(string dropdownName, string option)
    {
        var dropdown = Find<Dropdown>(dropdownName);
        // The text must match exactly, case included. Among duplicates the first wins, and an
        // unknown option throws before the selection changes.
        int index = dropdown.options.FindIndex(o => o.text == option);
        if (index < 0) throw new InvalidOperationException("no option " + option + " in " + dropdownName);
        dropdown.value = index;
    }

    /// <summary>One line per active object: its name, position and what it shows.</summary>
    static void Show(TextWriter output)
    {
        // Every GameObject has a Transform, so this gives one line per object whose hierarchy is
        // active; inactive objects print nothing.
        foreach (var go in Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            var line = go.name + " " + go.transform.position;
            // Newlines become spaces so that each object keeps to one output line, and a null text
            // adds nothing rather than throwing.
            if (go.GetComponent<Text>() is Text text) line += " text \"" + text.text?.Replace('\n', ' ') + "\" alpha " + text.color.a.ToString("F2");
            if (go.GetComponent<Image>() is Image image) line += " image " + image.sprite + " alpha " + image.color.a.ToString("F2");
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) line += " alpha " + sprite.color.a.ToString("F2");
            if (go.GetComponent<Dropdown>() is Dropdown dropdown)
                line += " options " + string.Join(",", dropdown.options.Select((o, i) => i == dropdown.value ? "[" + o.text + "]" : o.text));
            if (go.GetComponent<Slider>() is Slider slider) line += " slider " + slider.value.ToString("F2");
            if (go.GetComponent<Toggle>() is Toggle toggle) line += " toggle " + (toggle.isOn ? "on" : "off");
            if (go.GetComponent<TrailRenderer>() is TrailRenderer trail) line += " trail " + (trail.enabled ? "on" : "off");
            if (go.GetComponent<AudioSource>() is AudioSource audio) line += " mute " + audio.mute + " pitch " + audio.pitch.ToString("F2");
            if (go.GetComponent<Rigidbody>() is Rigidbody body) line += " velocity " + body.velocity + " mass " + body.mass;
            output.WriteLine(line);
        }
    }
}
