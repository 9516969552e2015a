using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Starts the example as a player would, on a fresh data folder.</summary>
static class Game
{
    /// <summary>The menu, with the ephemeris request sent to a closed loopback port unless a proxy is given.</summary>
    public static void Start(bool firstStart = true, string proxy = "http://127.0.0.1:1")
    {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        HttpClient.DefaultProxy = new WebProxy(proxy);
        if (!firstStart) PlayerPrefs.SetInt("first_time_playing", 0);
        Host.Start();
    }

    /// <summary>The Simulation scene, run until its bodies are spawned and the camera is locked.</summary>
    public static void Simulation(bool firstStart = false, string proxy = "http://127.0.0.1:1")
    {
        Start(firstStart, proxy);
        Load();
    }

    /// <summary>Loads the Simulation scene and runs it until the camera is locked.</summary>
    public static void Load()
    {
        SceneManager.LoadScene("Simulation");
        Player.Frame();
        for (int i = 0; i < 600 && CameraController.instance.planetToLockon == null; i++) Player.Frame();
    }

    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var command in commands) Host.Run(command, output);
        return output.ToString();
    }

    public static Planet Body(string name) => SatteliteMover.instance.sattelites.First(p => p.name == name);

    public static void Near(Vector3 expected, Vector3 actual) =>
        Xunit.Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " expected, not " + actual);

    public static string Log() => File.ReadAllText(Path.Combine(Application.dataPath, "Player.log"));
}
