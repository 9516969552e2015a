// Replaces the online ephemeris service that SatteliteMover.RequestPlanetaryData asks for today's
// states. GET /api/de406/states?date=yyyy-MM-dd h:mm{am|pm}&bodies=a,b,... answers, for each body,
// its heliocentric ecliptic position in km and velocity in km/day, computed from the published
// mean orbital elements (J2000 ecliptic) and their rates per century, solving Kepler's equation.
using System.Globalization;

public static class Ephemeris
{
    const double AU = 149597870.7;

    // a (au), e, inclination, mean longitude, longitude of perihelion, longitude of the ascending
    // node (degrees); then the rate of each per Julian century.
    static readonly Dictionary<string, double[]> elements = new()
    {
        ["mercury"] = [0.38709927, 0.20563593, 7.00497902, 252.25032350, 77.45779628, 48.33076593,
            0.00000037, 0.00001906, -0.00594749, 149472.67411175, 0.16047689, -0.12534081],
        ["venus"] = [0.72333566, 0.00677672, 3.39467605, 181.97909950, 131.60246718, 76.67984255,
            0.00000390, -0.00004107, -0.00078890, 58517.81538729, 0.00268329, -0.27769418],
        ["earth"] = [1.00000261, 0.01671123, -0.00001531, 100.46457166, 102.93768193, 0.0,
            0.00000562, -0.00004392, -0.01294668, 35999.37244981, 0.32327364, 0.0],
        ["mars"] = [1.52371034, 0.09339410, 1.84969142, -4.55343205, -23.94362959, 49.55953891,
            0.00001847, 0.00007882, -0.00813131, 19140.30268499, 0.44441088, -0.29257343],
        ["jupiter"] = [5.20288700, 0.04838624, 1.30439695, 34.39644051, 14.72847983, 100.47390909,
            -0.00011607, -0.00013253, -0.00183714, 3034.74612775, 0.21252668, 0.20469106],
        ["saturn"] = [9.53667594, 0.05386179, 2.48599187, 49.95424423, 92.59887831, 113.66242448,
            -0.00125060, -0.00050991, 0.00193609, 1222.49362201, -0.41897216, -0.28867794],
        ["uranus"] = [19.18916464, 0.04725744, 0.77263783, 313.23810451, 170.95427630, 74.01692503,
            -0.00196176, -0.00004397, -0.00242939, 428.48202785, 0.40805281, 0.04240589],
        ["neptune"] = [30.06992276, 0.00859048, 1.77004347, -55.12002969, 44.96476227, 131.78422574,
            0.00026291, 0.00005105, 0.00035372, 218.45945325, -0.32241464, -0.00508664],
        ["pluto"] = [39.48211675, 0.24882730, 17.14001206, 238.92903833, 224.06891629, 110.30393684,
            -0.00031596, 0.00005170, 0.00004818, 145.20780515, -0.04062942, -0.01183482],
    };

    public static WebApplication Create(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        app.MapGet("/api/de406/states", (string date, string bodies) =>
        {
            var when = DateTime.ParseExact(date, "yyyy-MM-dd h:mmtt", CultureInfo.InvariantCulture);
            double jd = 2451545.0 + (when - new DateTime(2000, 1, 1, 12, 0, 0)).TotalDays;
            var results = bodies.Split(',').Where(elements.ContainsKey).Select(body =>
            {
                double[] before = Position(body, jd - 0.01), after = Position(body, jd + 0.01);
                var velocity = before.Select((b, i) => (after[i] - b) / 0.02);
                return $"\"{body}\": [[{Join(Position(body, jd))}], [{Join(velocity)}]]";
            });
            return Results.Text($"{{\"date\": {Join([jd])}, \"results\": {{{string.Join(", ", results)}}}, \"unit\": \"km\"}}", "application/json");
        });
        return app;
    }

    static string Join(IEnumerable<double> values) => string.Join(", ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

    /// <summary>Heliocentric ecliptic position in km at a Julian day.</summary>
    static double[] Position(string body, double jd)
    {
        var el = elements[body];
        double t = (jd - 2451545.0) / 36525;
        double[] now = Enumerable.Range(0, 6).Select(i => el[i] + el[i + 6] * t).ToArray();
        double a = now[0], e = now[1], inc = Rad(now[2]), node = Rad(now[5]);
        double perihelion = Rad(now[4] - now[5]), mean = Rad((now[3] - now[4]) % 360);
        double ecc = mean;
        for (int i = 0; i < 30; i++) ecc -= (ecc - e * Math.Sin(ecc) - mean) / (1 - e * Math.Cos(ecc));
        double x = a * (Math.Cos(ecc) - e), y = a * Math.Sqrt(1 - e * e) * Math.Sin(ecc);
        double cw = Math.Cos(perihelion), sw = Math.Sin(perihelion), cn = Math.Cos(node), sn = Math.Sin(node);
        double ci = Math.Cos(inc), si = Math.Sin(inc);
        return
        [
            AU * ((cw * cn - sw * sn * ci) * x + (-sw * cn - cw * sn * ci) * y),
            AU * ((cw * sn + sw * cn * ci) * x + (-sw * sn + cw * cn * ci) * y),
            AU * (sw * si * x + cw * si * y),
        ];
    }

    static double Rad(double degrees) => degrees * Math.PI / 180;
}
