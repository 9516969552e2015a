// The host's part: builds the Menu and Simulation scenes from the game's classes, with their
// serialized fields set as a scene holds them. Sprites and clips are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Menu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Tangents of 1 at both keys make the Hermite segment a straight line: Evaluate(0.5) gives
    /// 0.5, as plain interpolation would.
    /// </summary>
    static readonly AnimationCurve linear = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
    /// <summary>
    /// Flat tangents let the value overshoot to 1.2 at time 0.7 before settling at 1 at time 1.
    /// </summary>
    static readonly AnimationCurve pop = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.2f), new Keyframe(1, 1));

    public static void Menu()
    {
        // The items are built in reverse so that each can be handed the next one. Title is the
        // only one made active and lists Play in toInvokeAfterIteration; Play lists Privacy, and
        // Privacy lists nothing.
        var privacy = PopIn("Privacy", null, false);
        privacy.gameObject.AddComponent<OpenPrivacyUrl>();
        var play = PopIn("Play", privacy.gameObject, false);
        play.gameObject.AddComponent<SceneLoader>().scene = "Simulation";
        play.audioPitchFollowEffect = true;
        var title = PopIn("Title", play.gameObject, true);

        var sun = Make("MenuSun");
        var children = new List<MenuChild>
        {
            new MenuChild { gObject = Make("MenuEarth"), dist = 6, angularRot = new Vector3(0, 90, 0) },
            new MenuChild { gObject = Make("MenuMars"), dist = 10, angularRot = new Vector3(0, 60, 0) },
        };
        Add<MenuPlanetMover>(Make("MenuPlanets"), ("root", sun), ("angularRot", new Vector3(0, 10, 0)), ("children", children));
        var hint = Make("Hint");
        hint.AddComponent<Image>();
        Add<AlphaTween>(hint, ("ac", linear), ("speed", 0.5f));
        Add<RandomRotate>(Make("Spinner"), ("rotateAround", Vector3.up), ("angleSpeed", 90f), ("deathZone", 10f));
        Add<NonPhysicsAccelartion>(Make("Comet"), ("direction", new Vector3(1, 1, 0)), ("accelMultipliermin", 0.001f), ("accelMuliplierMax", 0.003f));
        Add<PlanetOrbitMover>(Make("Orbiter"), ("targetpole", sun.transform), ("distancemult", 8f));

        var music = Make("Music");
        music.AddComponent<AudioSource>();
        // The Toggle and Image are added while the arguments are evaluated, so they exist before
        // MusicOnOrOff is added and its fields are set to them.
        Add<MusicOnOrOff>(music, ("onSprite", new Sprite { name = "music on" }), ("offSprite", new Sprite { name = "music off" }),
            ("toggle", music.AddComponent<Toggle>()), ("targetGraphic", music.AddComponent<Image>()));
        music.AddComponent<DoNotDestroyOnLoad>();
        Make("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// Builds one pop-in item: the first carries the title Text and the rest an Image. An absent
    /// next becomes an empty array rather than null, so toInvokeAfterIteration is never null.
    /// </summary>
    static MenuJumpIn PopIn(string name, GameObject next, bool first)
    {
        // Only the first item starts active; the others are made inactive.
        var item = Make(name, null, first);
        if (first) item.AddComponent<Text>().text = "Solar System";
        else item.AddComponent<Image>();
        item.AddComponent<AudioSource>();
        return Add<MenuJumpIn>(item, ("invokeEffect", first), ("ac", pop), ("speed", 2f),
            ("toInvokeAfterIteration", next == null ? new GameObject[0] : new[] { next }),
            ("toPlayOnStart", new[] { new AudioClip { name = "whoosh" } }), ("toPlayOnEnd", new[] { new AudioClip { name = "pop" } }));
    }

    public static void Simulation()
    {
        Make("EventSystem").AddComponent<EventSystem>();
        var camera = Make("Main Camera");
        Add<ScreenCopy>(camera, ("cam", camera.AddComponent<Camera>()));
        camera.AddComponent<AudioSource>();
        camera.AddComponent<MobileInputControl>();
        camera.AddComponent<CameraController>().startingPlanetName = "earth";

        var mover = Make("SatteliteMover");
        mover.transform.rotation = Quaternion.Euler(-90, 0, 0);
        var bodies = new[] { "Sun", "Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto" };
        // Both JSON files are read now, from a Data folder beside the executable, so a missing
        // file stops the scene from being built. Planet prefabs follow the order of the names, Sun
        // first, each with mass 1.
        Add<SatteliteMover>(mover, ("gravitationalConstant", 0.00975f), ("textAsset", Asset("bodies.json")), ("debugData", Asset("states.json")),
            ("planetPrefabs", bodies.Select(b => Body(b, 1)).ToList()),
            ("spawneblesPrefabs", new List<GameObject> { Body("Asteroid", 0.001f), Body("Comet", 0.0001f) }));

        // The loading screen and the help text start inactive and are handed to GameController
        // along with the other UI pieces.
        var loading = Make("LoadingScreen", null, false);
        Add<Loading>(loading, ("text", loading.AddComponent<Text>()));
        var help = Make("Help", null, false);
        help.AddComponent<Text>().text = "Drag or use the arrow keys to turn the camera; tap to resume";
        var label = Make("TrailsLabel").AddComponent<Text>();
        label.text = "Trails On";
        // The dropdowns are created with no options, and Host's Choose fails on them while they
        // have none.
        Add<GameController>(Make("GameController"), ("planetDropdown", Make("PlanetDropdown").AddComponent<Dropdown>()),
            ("spawnDropdown", Make("SpawnDropdown").AddComponent<Dropdown>()), ("trailOnOffLabel", label), ("loadingScreen", loading),
            ("trailsToggle", Make("TrailsToggle").AddComponent<Toggle>()), ("pauseClickback", Make("PauseClickback", null, false)), ("helpMenu", help));

        var menu = Make("EditMenu");
        var rect = menu.AddComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(1700, 300);
        rect.rect = new Rect(0, 0, 400, 300);
        // Item puts Speed and Mass under the panel, each with child buttons named like "Speed-"
        // and "Speed+". Host finds "Speed+" and "Mass+" by those names.
        var panel = Make("EditPanel", menu.transform);
        var button = Make("OpenClose", menu.transform);
        Add<MenuModule>(menu, ("speed", Item("Speed", panel)), ("mass", Item("Mass", panel)), ("editPanel", panel),
            ("openCloseButton", Add<Button>(button, ("targetGraphic", button.AddComponent<Image>()))), ("menuSlideAnim", linear),
            ("openSprite", new Sprite { name = "open" }), ("closeSprite", new Sprite { name = "close" }), ("openCloseSpeed", 2f));

        Make("TimeStepSetter").AddComponent<TimeStepSetter>();
        Make("Pause").AddComponent<Pause>();
        // Restart's loader gets no scene name, and Host calls only RestartScene on it. Back names
        // Menu, and Play names Simulation.
        Make("Restart").AddComponent<SceneLoader>();
        Make("Back").AddComponent<SceneLoader>().scene = "Menu";
    }

    static MenuItem Item(string name, GameObject panel)
    {
        var item = Make(name, panel.transform);
        return Add<MenuItem>(item, ("slider", item.AddComponent<Slider>()), ("text", item.AddComponent<Text>()),
            ("less", Make(name + "-", item.transform).AddComponent<Button>()), ("more", Make(name + "+", item.transform).AddComponent<Button>()));
    }

    /// <summary>
    /// Adds the Rigidbody whose mass Show prints and the TrailRenderer whose enabled state Show
    /// reports as trail on or off.
    /// </summary>
    static GameObject Body(string name, float mass)
    {
        var body = Player.Prefab(name);
        body.AddComponent<Rigidbody>().mass = mass;
        body.AddComponent<TrailRenderer>();
        return body;
    }

    /// <summary>
    /// The file name also becomes the asset's name. A missing file throws when the scene is built.
    /// </summary>
    static TextAsset Asset(string file) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file))) { name = file };

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds the component and sets its fields, private ones too, as a scene does.</summary>
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        // Fields are looked up on T itself, private ones included, but private fields of a base
        // class are not found. A misspelt or unknown name makes GetField return null, so SetValue
        // throws; a value of the wrong type throws ArgumentException.
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }
}
