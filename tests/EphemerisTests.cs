/*
 * Starts the service built by Ephemeris.Create on a loopback port and routes the game's web
 * request through it as a proxy. It then checks that the Simulation scene's bodies come from that
 * reply and that a second request, for another time, reaches its callback.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EphemerisTests
{
    [Fact]
    public void LiveStartSpawnsTheBodiesFromTheServicesReplyForNow()
    {
        var service = Ephemeris.Create(new[] { "--urls", "http://127.0.0.1:0" });
        service.StartAsync().GetAwaiter().GetResult();
        try
        {
            Game.Simulation(proxy: service.Urls.First());
            Assert.DoesNotContain("Error", Game.Log());
            Assert.Contains("\"planets\": [{\"name\":\"mercury\",\"position\":[", Game.Log());
            Assert.Equal(10, SatteliteMover.instance.sattelites.Count);
            var earth = Game.Body("earth").rigidbody;
            Assert.InRange(Vector3.Distance(earth.transform.position, Game.Body("sun").rigidbody.transform.position), 290, 305);
            Assert.InRange(earth.velocity.magnitude, 3.2f, 3.4f);
            Assert.InRange(earth.transform.position.y, -0.5f, 0.5f);

            PlanetData afternoon = null;
            SatteliteMover.instance.StartCoroutine(SatteliteMover.instance.RequestPlanetaryData(new DateTime(2026, 12, 14, 15, 30, 0), data => afternoon = data));
            // This allows up to 600 frames for the callback to fire. That is at least ten seconds,
            // since each Frame waits out 1/60 s.
            for (int i = 0; i < 600 && afternoon == null; i++) Player.Frame();
            Assert.DoesNotContain("Error", Game.Log());
            Assert.Equal(2461389.1458, afternoon.date, 4);
        }
        finally { service.StopAsync().GetAwaiter().GetResult(); }
    }
}
