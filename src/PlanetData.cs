/*
 * Top-level shape that JsonUtility fills. AddStaticPlanetData copies mass and rotation period from
 * another set into each planet here, matched by exact name. First throws for any planet without a
 * match.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class PlanetData
{
    public double date;
    public List<Planet> planets;
    public string unit;

    public void AddStaticPlanetData(PlanetData planetData)
    {
        foreach (var planet in planets)
        {
            var planetStatic = planetData.planets.First(p => p.name == planet.name);
            planet.mass = planetStatic.mass;
            planet.rotation_period = planetStatic.rotation_period;

        }
    }
}
