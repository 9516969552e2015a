/*
 * Loads the Simulation scene through Game and checks it end to end. Covered are the bundled bodies
 * used when the request fails, a missing prefab, gravity, the camera's following and turning,
 * locking onto planets, spawning, trails, the edit menu's values and limits, and the screenshot
 * key.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SimulationTests
{
    static readonly string[] names = { "mercury", "venus", "earth", "mars", "jupiter", "saturn", "uranus", "neptune", "pluto", "sun" };

    [Fact]
    public void FirstStartSpawnsTheBundledBodiesLocksOnEarthPausesAndShowsHelp()
    {
        Game.Simulation(firstStart: true);
        // The proxy points at a closed port, so the request fails and logs an error, and the
        // bodies come from the bundled data.
        Assert.Contains("Error: ", Game.Log());
        Assert.Equal(names, SatteliteMover.instance.sattelites.Select(p => p.name));
        var earth = Game.Body("earth");
        Assert.Equal(1, earth.rigidbody.mass);
        Assert.Equal(332946, Game.Body("sun").rigidbody.mass);
        // The bundled state, scaled and turned so that the ecliptic's north is up.
        Game.Near(new Vector3(48.11f, -0.02f, -290.61f), earth.rigidbody.transform.position);
        Game.Near(new Vector3(-3.30f, 0, -0.53f), earth.rigidbody.velocity);
        Assert.Equal(1 / 0.99727f, earth.rigidbody.angularVelocity.y, 4);
        // Scale is the fourth root of mass divided by 4/3^π. For mass 1 that is (31.54/4)^0.25,
        // about 1.68.
        Assert.Equal(Mathf.Sqrt(Mathf.Sqrt(1 / (4f / Mathf.Pow(3f, Mathf.PI)))), earth.rigidbody.transform.localScale.x, 4);
        Assert.Same(earth, CameraController.instance.planetToLockon);
        Assert.Contains("[earth]", Game.Run("show"));
        Assert.Contains("SpawnDropdown (0.00, 0.00, 0.00) options [sun],mercury,", Game.Run("show"));
        var loading = (GameObject)typeof(GameController).GetField("loadingScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameController.instance);
        Assert.False(loading.activeSelf);
        Assert.StartsWith("Loading Solar System\n" + DateTime.Now.ToString("d"), loading.GetComponent<Text>().text);
        // A first start leaves time paused and the help showing.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Help"));
        Assert.NotNull(GameObject.Find("PauseClickback"));

        // Starting the host again without Game.Start keeps the same data folder, so this load
        // counts as a later start: time runs and no help shows.
        Host.Start();
        Game.Load();
        Assert.Equal(10, SatteliteMover.instance.sattelites.Count);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("Help"));
    }

    [Fact]
    public void ABodyWithNoPrefabStopsTheStartAndNamesTheBody()
    {
        Game.Start();
        // The extra scene builds the normal simulation and drops Pluto's prefab. It is loaded by
        // index 2, the index AddScene gives it after the two scenes already registered.
        Player.AddScene("Simulation without Pluto", () =>
        {
            Scenes.Simulation();
            UnityEngine.Object.FindObjectOfType<SatteliteMover>().planetPrefabs.RemoveAll(p => p.name == "Pluto");
        });
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        for (int i = 0; i < 600 && !Game.Log().Contains("cannot spawn"); i++) Player.Frame();
        Assert.Contains("cannot spawn pluto", Game.Log());
        Assert.Null(CameraController.instance.planetToLockon);
    }

    [Fact]
    public void GravityPullsThePlanetsTowardsTheSun()
    {
        Game.Simulation();
        var earth = Game.Body("earth").rigidbody;
        var velocity = earth.velocity;
        Player.Frames(30);
        var toSun = Game.Body("sun").rigidbody.transform.position - earth.transform.position;
        var change = earth.velocity - velocity;
        Assert.True(Vector3.Distance(change.normalized, toSun.normalized) < 0.05f);
        // Thirty frames of 1/60 s make 0.5 s, so the expected change is 0.00975 × 332946 / r² ×
        // 0.5. At r = 295 that is about 0.0187.
        Assert.Equal(0.00975f * 332946 / Mathf.Pow(toSun.magnitude, 2) * 0.5f, change.magnitude, 3);
    }

    [Fact]
    public void CameraFollowsAtItsDistanceTurnsWithKeysAndDragsButNotOverTheMenu()
    {
        Game.Simulation();
        var camera = CameraController.instance.transform;
        var earth = Game.Body("earth").rigidbody.transform;
        Game.Run("distance 1", "frames 60");
        // With distance 1 the camera sits three times the length of earth's scale vector away.
        // Precision 0 compares the two values rounded to whole units.
        Assert.Equal(earth.localScale.magnitude * 3, Vector3.Distance(camera.position, earth.position), 0);

        Game.Run("axis Vertical 10", "frames 60", "axis Vertical 0", "frames 30");
        var offset = (camera.position - earth.position).normalized;
        // Holding Vertical pitches the camera until it stops at 80 degrees, so the y of the unit
        // offset is sin 80°, about 0.985.
        Assert.Equal(MathF.Sin(80 * Mathf.Deg2Rad), offset.y, 1);

        var before = camera.position - earth.position;
        Game.Run("touch 100 100 began", "touch 1700 100 moved", "frames 30");
        // A drag ending at x 1700 must leave the offset almost unchanged, while one ending at x
        // 400 must move it by more than 1.
        Assert.True(Vector3.Distance(before, camera.position - earth.position) < 0.5f);
        Game.Run("touch 100 100 began", "touch 400 100 moved", "frames 30");
        Assert.True(Vector3.Distance(before, camera.position - earth.position) > 1);

        before = camera.position - earth.position;
        Game.Run("pause", "touch 100 100 began", "touch 400 100 moved", "resume", "frames 30");
        // A drag made while paused still turns the camera by between 1 and 100 once time resumes.
        Assert.InRange(Vector3.Distance(before, camera.position - earth.position), 1, 100);
    }

    [Fact]
    public void ChoosingAPlanetLocksTheCameraAndReopensTheEditMenu()
    {
        Game.Simulation();
        var image = GameObject.Find("OpenClose").GetComponent<Image>();
        Game.Run("menu", "planet mars");
        Assert.Same(Game.Body("mars"), CameraController.instance.planetToLockon);
        // After menu, choosing mars shows the open sprite at once and the close sprite 40 frames
        // later. Choosing venus the same way ends on open.
        Assert.Equal("open", image.sprite.name);
        Game.Run("frames 40");
        Assert.Equal("close", image.sprite.name);
        Game.Run("menu", "planet venus", "frames 40");
        Assert.Equal("open", image.sprite.name);
    }

    [Fact]
    public void SpawnedBodiesTakeTheLockedBodysVelocityHalfwayToTheCameraAndNumberedNames()
    {
        Game.Simulation();
        Game.Run("trails off");
        var earth = Game.Body("earth");
        var camera = CameraController.instance.transform.position;
        // A spawned body should appear halfway between the camera and the locked body and take the
        // locked body's velocity.
        var expected = Vector3.Lerp(camera, earth.rigidbody.transform.position, 0.5f);
        Assert.Equal("no option moon in SpawnDropdown\n", Game.Run("spawn moon"));
        Game.Run("spawn comet");
        var comet = SatteliteMover.instance.sattelites.Last();
        Assert.Equal("comet", comet.name);
        Game.Near(expected, comet.rigidbody.transform.position);
        Game.Near(earth.Velocity, comet.rigidbody.velocity);
        Assert.Equal(0.0001f, comet.mass);
        Assert.False(comet.rigidbody.GetComponent<TrailRenderer>().enabled);
        Game.Run("frames 5", "spawn mars", "frames 5", "spawn mars", "frames 5", "spawn comet");
        // Past the ten bundled bodies, a name already in use gets a number. Mars exists, so the
        // spawns become mars2 and mars3, and the second comet becomes comet2.
        Assert.Equal(new[] { "comet", "mars2", "mars3", "comet2" }, SatteliteMover.instance.sattelites.Skip(10).Select(p => p.name));
        Assert.Contains(",comet,mars2,mars3,comet2", Game.Run("show"));
    }

    [Fact]
    public void TrailsToggleSetsEveryTrailAndTheLabel()
    {
        Game.Simulation();
        Game.Run("trails off");
        Assert.All(UnityEngine.Object.FindObjectsOfType<TrailRenderer>(), t => Assert.False(t.enabled));
        Assert.Equal("Trails Off", GameObject.Find("TrailsLabel").GetComponent<Text>().text);
        Game.Run("trails on");
        Assert.All(UnityEngine.Object.FindObjectsOfType<TrailRenderer>(), t => Assert.True(t.enabled));
        Assert.Equal("Trails On", GameObject.Find("TrailsLabel").GetComponent<Text>().text);
    }

    [Fact]
    public void EditMenuShowsAndScalesTheLockedBodyAndSlides()
    {
        Game.Simulation();
        var earth = Game.Body("earth");
        var menu = GameObject.Find("EditMenu").GetComponent<RectTransform>();
        Game.Run("frames 1");
        Assert.Equal(0, menu.anchoredPosition.y);
        // The speed text is the velocity magnitude times 32424.424 with no decimals. Earth's mass
        // 1 reads 6E+24 Kg.
        Assert.Equal("Velocity: " + (earth.rigidbody.velocity.magnitude * 32424.424f).ToString("F0") + " Km/h", GameObject.Find("Speed").GetComponent<Text>().text);
        Assert.Equal("Mass: 6E+24 Kg", GameObject.Find("Mass").GetComponent<Text>().text);

        float speed = earth.rigidbody.velocity.magnitude;
        Game.Run("speed 0.5");
        Assert.Equal(speed / 2, earth.rigidbody.velocity.magnitude, 4);
        // speed 0.5 halves the speed, and the slider reads 1 again afterwards.
        Assert.Equal(1, GameObject.Find("Speed").GetComponent<Slider>().value);
        Game.Run("faster 1");
        Assert.Equal(speed / 2 + 1, earth.rigidbody.velocity.magnitude, 4);
        Game.Run("mass 2", "heavier 1");
        // mass multiplies and heavier adds: 1 × 2 + 1 = 3, which is copied to the rigidbody and
        // used for the scale.
        Assert.Equal(3, earth.mass);
        Assert.Equal(3, earth.rigidbody.mass);
        Assert.Equal(Mathf.Sqrt(Mathf.Sqrt(3 / (4f / Mathf.Pow(3f, Mathf.PI)))), earth.rigidbody.transform.localScale.x, 4);
        Game.Run("heavier 400000", "mass 2");
        // 3 + 400000 = 400003, and doubling gives 800006, yet the mass ends at 500000, so it is
        // capped there.
        Assert.Equal(500000, earth.mass);
        Game.Run("planet pluto", "mass 0.0001");
        Assert.Equal(0.0001f, Game.Body("pluto").mass);

        Game.Run("menu", "frames 40");
        Assert.Equal(300, menu.anchoredPosition.y, 3);
        // With no locked body, the edit menu's controls are gone a frame later, so the speed
        // command finds nothing.
        CameraController.instance.planetToLockon = null;
        Assert.Contains("nothing named Speed", Game.Run("frames 1", "speed 2"));
    }

    [Fact]
    public void KeyKSavesAPngUnderScreenshots()
    {
        Game.Simulation();
        Game.Run("key K");
        var shot = Assert.Single(Directory.GetFiles(Path.Combine(Application.dataPath, "screenshots")));
        Assert.StartsWith("Simulation", Path.GetFileName(shot));
        // 0x89 is the first byte of every PNG file.
        Assert.Equal(0x89, File.ReadAllBytes(shot)[0]);
    }
}
