/*
 * Drives the menu through Game, Host commands and frames. The tests check that items pop in one
 * after another with their clips, pitch and scale, that decorations move, and that the music
 * setting is stored and applied in both scenes. They also check that the privacy button prints its
 * address and that scene buttons load, add and replace scenes while the Music object survives.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuItemsPopInOneAfterAnotherWithTheirClipsAndPitch()
    {
        Game.Start();
        var title = GameObject.Find("Title");
        // Straight after the start, the title is still small and faint and plays its first clip,
        // and the next item has not appeared yet.
        Assert.InRange(title.transform.localScale.x, 0, 0.2f);
        Assert.InRange(title.GetComponent<Text>().color.a, 0, 0.3f);
        Assert.Equal("whoosh", title.GetComponent<AudioSource>().clip.name);
        Assert.Null(GameObject.Find("Play"));

        GameObject play = null;
        // Play must appear within 60 frames, one second at timeScale 1. By then the title has
        // reached full scale and switched to its second clip at pitch 1.
        for (int i = 0; i < 60 && play == null; i++) { Player.Frame(); play = GameObject.Find("Play"); }
        Assert.Equal(1, title.transform.localScale.x);
        Assert.Equal("pop", title.GetComponent<AudioSource>().clip.name);
        Assert.Equal(1, title.GetComponent<AudioSource>().pitch);
        Player.Frames(5);
        // Five frames after appearing, Play is partway through its pop, so its pitch and scale
        // both lie strictly between 0 and 1.
        Assert.InRange(play.GetComponent<AudioSource>().pitch, 0.05f, 0.95f);
        Assert.InRange(play.transform.localScale.x, 0.05f, 0.95f);
        Player.Frames(30);
        Assert.NotNull(GameObject.Find("Privacy"));
    }

    [Fact]
    public void MenuDecorationsCircleSpinPulseAndSpeedUp()
    {
        Game.Start();
        Transform earth = GameObject.Find("MenuEarth").transform, comet = GameObject.Find("Comet").transform;
        Transform orbiter = GameObject.Find("Orbiter").transform, spinner = GameObject.Find("Spinner").transform;
        var hint = GameObject.Find("Hint").GetComponent<Image>();
        var (position, spin, alpha) = (earth.position, earth.rotation, hint.color.a);
        Player.Frames(20);
        // Distances from the origin stay 6 and 8 to three decimals, so both objects move on
        // circles while their positions change.
        Assert.Equal(6, earth.position.magnitude, 3);
        Assert.Equal(8, orbiter.position.magnitude, 3);
        Assert.NotEqual(position, earth.position);
        Assert.NotEqual(spin, earth.rotation);
        Assert.NotEqual(alpha, hint.color.a);
        float moved = comet.position.x;
        Player.Frames(20);
        // A steady pace starting from x 0 would only double moved in twice the frames, so more
        // than three times shows the comet speeding up.
        Assert.True(comet.position.x > 3 * moved, "the comet speeds up");

        var rotate = spinner.GetComponent<RandomRotate>();
        foreach (var mode in new[] { "", "3D", "2D" })
        {
            (rotate.useRigidBody3D, rotate.useRigidBody2D) = (mode == "3D", mode == "2D");
            // Switching the object off and on re-enables RandomRotate with the newly chosen flags
            // before each check.
            spinner.gameObject.SetActive(false);
            spinner.gameObject.SetActive(true);
            Player.Frames(5);
            Assert.NotEqual(Quaternion.identity, spinner.rotation);
        }
        Assert.NotNull(spinner.GetComponent<Rigidbody>());
        Assert.NotEqual(0, spinner.eulerAngles.z);
    }

    [Fact]
    public void MusicToggleStoresTheSettingAndMutesBothScenes()
    {
        Game.Start();
        Game.Run("music off");
        var music = GameObject.Find("Music");
        Assert.Equal(0, PlayerPrefs.GetInt("music_on", 1));
        Assert.Equal("music off", music.GetComponent<Image>().sprite.name);
        Assert.True(music.GetComponent<AudioSource>().mute);
        Game.Load();
        Assert.True(CameraController.instance.GetComponent<AudioSource>().mute);
        Game.Run("music on");
        Assert.False(music.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void PrivacyButtonOpensTheAddress()
    {
        Game.Start();
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // Ninety frames let the Privacy button appear first. Console is restored in finally so
        // that later output is not captured.
        try { Game.Run("frames 90", "privacy"); }
        finally { Console.SetOut(console); }
        Assert.Contains("Opening https://evteza.example/privacy-policy.html", output.ToString());
    }

    [Fact]
    public void ButtonsLoadReplaceAddAndRestartScenesAndTheMusicOutlivesThem()
    {
        Game.Start();
        var music = GameObject.Find("Music");
        Assert.Contains("nothing named Back", Game.Run("back"));
        // A scene load runs at the start of the next frame, so one more frame after play is needed
        // before the active scene changes.
        Game.Run("frames 60", "play", "frames 1");
        Assert.Equal("Simulation", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Title"));
        Assert.Same(music, GameObject.Find("Music"));

        var mover = SatteliteMover.instance;
        Game.Run("restart", "frames 1");
        Assert.NotSame(mover, SatteliteMover.instance);
        GameObject.Find("Back").GetComponent<SceneLoader>().LoadScene("Menu", LoadSceneMode.Additive);
        Player.Frame();
        Assert.NotNull(GameObject.Find("Title"));
        Assert.NotNull(GameObject.Find("SatteliteMover"));

        Game.Run("back", "frames 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("SatteliteMover"));
        // Going back leaves just one MusicOnOrOff, and it is still the same Music object as
        // before.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MusicOnOrOff>());
        Assert.Same(music, GameObject.Find("Music"));
    }
}
