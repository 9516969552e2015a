/*
 * Builds and runs the gravity simulation. Start asks a web API for current planet states, rewrites
 * the reply into a shape JsonUtility can read, scales it and adds a sun. On failure it falls back
 * to bundled data. The callback merges static mass data, spawns each body and then calls
 * GameController.Init. FixedUpdate applies pairwise Newtonian gravity to every body in sattelites,
 * and UserSpawnedSat adds more at runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class SatteliteMover : MonoBehaviour
{
    public static SatteliteMover instance;

    /// <summary>
    /// The one list of simulated bodies; gravity, the camera lock and the dropdowns all read it.
    /// </summary>
    public List<Planet> sattelites = new List<Planet>();

    public TextAsset textAsset;
    public float gravitationalConstant;

    public List<GameObject> planetPrefabs = new List<GameObject>();

    public List<GameObject> spawneblesPrefabs = new List<GameObject>();
    [SerializeField]
    PlanetData data;
    [SerializeField]
    TextAsset debugData;
    void Awake()
    {
        instance = this;

    }

    void Start()
    {
        StartCoroutine(RequestPlanetaryData(DateTime.UtcNow, (planetaryData) =>
        {

            // The static asset supplies masses and rotation periods and must contain every name in
            // the live data, including "sun".
            var planetaryDataStatic = JsonUtility.FromJson<PlanetData>(textAsset.text);
            planetaryData.AddStaticPlanetData(planetaryDataStatic);
            foreach (var planet in planetaryData.planets)
            {

                SpawnSattelite(planet, Vector3.left * 0.01f, Quaternion.identity);
            }

            // Init runs only after all bodies exist, because it locks the camera on one and lists
            // them all.
            GameController.instance.Init();

        }));


    }

    void Update()
    {

    }
    void FixedUpdate()
    {
        for (int i = 0; i < sattelites.Count; i++)
        {
            // Starting j at i+1 visits each pair once and applies equal, opposite forces. Example:
            // G=1, masses 2 and 3, distance 2 gives a force of 1.5 on each.
            for (int j = i + 1; j < sattelites.Count; j++)
            {
                float dist = Vector3.Distance(sattelites[i].rigidbody.transform.position, sattelites[j].rigidbody.transform.position);
                float gravityForce = gravitationalConstant * (sattelites[i].mass * sattelites[j].mass / Mathf.Pow(dist, 2));
                var direction = sattelites[j].rigidbody.transform.position - sattelites[i].rigidbody.transform.position;
                sattelites[i].rigidbody.AddForce(direction.normalized * gravityForce);
                sattelites[j].rigidbody.AddForce(direction.normalized * -gravityForce);



            }
        }

    }

    void SpawnSattelite(Planet planet, Vector3 angularRotation, Quaternion rotation)
    {
        try
        {
            Debug.Log(planet.name);
            // Prefab names are lowercased before they are compared with the planet name as given.
            var obj = GameObject.Instantiate(planetPrefabs.First(x => x.name.ToLower() == planet.name), planet.Position, rotation, transform);
            obj.transform.position = planet.Position;
            planet.rigidbody = obj.GetComponent<Rigidbody>();

            planet.rigidbody.velocity = planet.Velocity;
            planet.rigidbody.mass = planet.mass;
            // This overrides the rotation passed to Instantiate, tipping each body by -90 degrees
            // about x.
            planet.rigidbody.transform.rotation = Quaternion.Euler(-90, 0, 0);
            Debug.Log(planet.rotation_period);
            // Spin is 1/period radians per second about world up, so a period of 10 gives 0.1; a
            // period of zero gives no spin.
            planet.rigidbody.angularVelocity = Mathf.Approximately(planet.rotation_period, 0) ? Vector3.zero : Vector3.up *1/planet.rotation_period;
            planet.SetVolume();
            sattelites.Add(planet);
        }
        catch (Exception e)
        {
            // The wrapped exception keeps the original cause and adds which body failed.
            throw new Exception("cannot spawn " + planet.name,e);
        }
    }





    public IEnumerator RequestPlanetaryData(DateTime date, Action<PlanetData> callback)
    {
        // Joins the date and the 12-hour time, with am or pm, with a literal plus sign.
        var formatteddate = string.Format("{0:yyyy-MM-dd+h:mm}", date) + (date.Hour < 12 ? "am" : "pm");
        Debug.Log(formatteddate);
        var url = "http://www.astro-phys.com/api/de406/states?date=" + formatteddate + "&bodies=mercury,venus,earth,mars,jupiter,saturn,uranus,neptune,pluto";
        var www = new WWW(url);
        // The coroutine resumes only once the request has finished.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            // The bundled-data coroutine runs up to its callback right here, before the error is
            // logged.
            StartCoroutine(RequestPlanetaryDataDebug(date, callback));
            Debug.LogError(www.error);
            yield break;
        }
            
        string jsonobject = www.text;
        // Traced on the input "earth": [[1, 2, 3], [4, 5, 6]]: the first pattern gives "earth":
        // {"position":[1, 2, 3],  "velocity":[4, 5, 6]], and the second closes it with ]}.
        jsonobject = Regex.Replace(jsonobject, @"(?:\[\[(.+?)\[)", "{\"position\":[$1 \"velocity\":[");
        jsonobject = Regex.Replace(jsonobject, @"\]\]", "]}");

        // Continuing the trace, "earth": { before "position" becomes {"name":"earth", and the
        // wrapping results object becomes a planets array, so each body becomes a list entry
        // carrying its name.
        jsonobject = Regex.Replace(jsonobject, @"(""\w+""):\s*{(?=""position"")", "{\"name\":$1,").Replace("\"results\": {", "\"planets\": [").Replace("}},", "}],");

        Debug.Log(jsonobject);
        var planetdata = JsonUtility.FromJson<PlanetData>(jsonobject);
        try
        {
            // Rotates by this object's Euler angles and scales: a position coordinate of 1e8
            // becomes 200.
            planetdata.planets.ForEach(p => p.Position = Quaternion.Euler(transform.eulerAngles) * p.Position*2e-06f);
            planetdata.planets.ForEach(p => p.Velocity = Quaternion.Euler(transform.eulerAngles) * p.Velocity*1.28e-06f);
        }
        catch (Exception e)
        {
            // A reply that cannot be converted is dropped for the bundled data, as on a request error.
            StartCoroutine(RequestPlanetaryDataDebug(date, callback));
            Debug.LogError(e);
            yield break;
        }

        // The sun sits at the origin with zero velocity; its mass arrives later through
        // AddStaticPlanetData.
        planetdata.planets.Add(GetTheSun());
        callback.Invoke(planetdata);
    }

    Planet GetTheSun()
    {
        return new Planet
        {
            name = "sun",
            position = new double[] { 0, 0, 0 }.ToList(),
            velocity = new double[] { 0, 0, 0 }.ToList()
        };
    }

    public IEnumerator RequestPlanetaryDataDebug(DateTime date, Action<PlanetData> callback)
    {
        // The bundled text must already have the rewritten shape; conversion errors here are
        // ignored.
        var planetdata = JsonUtility.FromJson<PlanetData>(debugData.text);
        try
        {
            planetdata.planets.ForEach(p => p.Position = Quaternion.Euler(transform.eulerAngles) * p.Position * 2e-06f);
            planetdata.planets.ForEach(p => p.Velocity = Quaternion.Euler(transform.eulerAngles) * p.Velocity * 1.28e-06f);
        }
        catch (Exception)
        {

        }

        planetdata.planets.Add(GetTheSun());
        callback.Invoke(planetdata);
        // Without an earlier yield, the callback runs inside the StartCoroutine call.
        yield break;
    }

    public void UserSpawnedSat(string name, Vector3 position, Vector3 velocity)
    {
        GameObject prefab;
        // A planet prefab wins over a spawnable with the same name; First throws if neither list
        // has it.
        if (planetPrefabs.Select(p => p.name.ToLower()).Contains(name))
        {
            prefab = planetPrefabs.First(p => p.name.ToLower() == name);
        }
        else
        {
            prefab = spawneblesPrefabs.First(p => p.name.ToLower() == name);
        }
        // Counts bodies named exactly name or name plus digits; with "moon" and "moon2" present,
        // the count is 2, so the new body is "moon3".
        var count = sattelites.Where(x => Regex.IsMatch(x.name, "^" + Regex.Escape(name) + @"\d*$")).Count();
        var obj = Instantiate(prefab, transform);
        obj.name = obj.name.ToLower();
        var planet = new Planet();
        planet.name = name + (count == 0 ? string.Empty : (count + 1).ToString());
        // Gravity uses the prefab rigidbody's mass, since spawned bodies have no static data.
        planet.mass = obj.GetComponent<Rigidbody>().mass;
        planet.Position = position;
        planet.Velocity = velocity;
        planet.rotation_period = 0;

        planet.rigidbody = obj.GetComponent<Rigidbody>();
        planet.rigidbody.transform.position = planet.Position;
        planet.rigidbody.velocity = planet.Velocity;

        planet.rigidbody.transform.rotation = Quaternion.Euler(-90, 0, 0);
        planet.SetVolume();
        sattelites.Add(planet);
        // Refresh rebuilds both dropdowns so that the new body can be selected.
        GameController.instance.Refresh();
        obj.GetComponent<TrailRenderer>().enabled = GameController.instance.trailsToggle.isOn;
    }


}
