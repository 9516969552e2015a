/*
 * Connects the UI to the simulation. SatteliteMover calls Init once every planet is spawned. Init
 * locks the camera, applies the music preference, fills the dropdowns and hides the loading
 * screen, which Awake had shown. On first launch it also pauses time and shows help. The dropdown
 * handlers map the chosen text back to a body or a prefab.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    [SerializeField] Dropdown planetDropdown;
    [SerializeField] Dropdown spawnDropdown;
    [SerializeField] Text trailOnOffLabel;
    [SerializeField] GameObject loadingScreen;
    public Toggle trailsToggle;
    [SerializeField] GameObject pauseClickback;
    [SerializeField] GameObject helpMenu;

    void Awake()
    {
        instance = this;
        loadingScreen.SetActive(true);
    }
    public void Init()
    {
        CameraController.instance.LockOnStartingPlanet();
        // A stored 0 mutes the music; a missing key defaults to 1, so the music plays.
        CameraController.instance.GetComponent<AudioSource>().mute = !Convert.ToBoolean(PlayerPrefs.GetInt("music_on", 1));
        Refresh();
        // The comparison ignores case and outer whitespace; FindIndex gives -1 when no option
        // matches.
        planetDropdown.value = planetDropdown.options.FindIndex(x => x.text.Trim().ToLower() == CameraController.instance.startingPlanetName.Trim().ToLower());
        loadingScreen.SetActive(false);

        // The default of 1 marks a first launch, and storing 0 keeps the help from reappearing
        // later.
        if (PlayerPrefs.GetInt("first_time_playing", 1) == 1)
        {
            Time.timeScale = 0;
            pauseClickback.SetActive(true);
            helpMenu.SetActive(true);
            PlayerPrefs.SetInt("first_time_playing", 0);
        }
    }
    public void Refresh()
    {
        planetDropdown.ClearOptions();
        planetDropdown.AddOptions(SatteliteMover.instance.sattelites.Select(p => p.name).ToList());
        spawnDropdown.ClearOptions();
        // Prefab names are lowercased so that they match the lookup in UserSpawnedSat.
        spawnDropdown.AddOptions(SatteliteMover.instance.planetPrefabs.Select(p => p.name.ToLower()).ToList());
        spawnDropdown.AddOptions(SatteliteMover.instance.spawneblesPrefabs.Select(p => p.name.ToLower()).ToList());

    }

    public void TrailsOnOff(bool value)
    {
        SatteliteMover.instance.sattelites.ForEach(x => x.rigidbody.transform.GetComponent<TrailRenderer>().enabled = value);
        trailOnOffLabel.text = value ? "Trails On" : "Trails Off";
    }

    public void PlanetDropDownChanged()
    {
        // Strips whitespace and null characters before matching; First throws if no body matches.
        var name = planetDropdown.options[planetDropdown.value].text.Trim(new char[] { ' ', '\n', '\r', '\t', '\0', });
        CameraController.instance.planetToLockon = SatteliteMover.instance.sattelites.First(p => p.name.Trim() == name);
        MenuModule.instance.CloseAndOpenDelayed();
    }
    public void SpawnDropDownChanged()
    {
        var name = spawnDropdown.options[spawnDropdown.value].text.Trim(new char[] { ' ', '\n', '\r', '\t', '\0', });
        // The new body appears halfway between the camera and the locked planet, with that
        // planet's stored velocity.
        SatteliteMover.instance.UserSpawnedSat(name, Vector3.Lerp(CameraController.instance.transform.position, CameraController.instance.planetToLockon.rigidbody.transform.position, 0.5f), CameraController.instance.planetToLockon.Velocity);
    }



}
