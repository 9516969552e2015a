/*
 * Checks time scaling, pausing and one Planet placement on bare objects, without loading a scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PhysicsTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts from an emptied Player and
    /// its own data folder. The tests run one at a time because this state is static.
    /// </summary>
    public PhysicsTests()
    {
        Player.Reset();
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
    }

    [Fact]
    public void TimeSettersScaleFramesAndPhysicsStepsAndPauseStopsBodies()
    {
        var controls = new GameObject("Time");
        var setter = controls.AddComponent<TimeStepSetter>();
        var pause = controls.AddComponent<Pause>();
        var body = new GameObject("Body").AddComponent<Rigidbody>();
        body.velocity = Vector3.forward;

        setter.SetTimeScale(1);
        setter.ChangePhysicsTimeScaleNormalized(1);
        Player.Frame();
        // Setting 1 gives timeScale 5, so a frame lasts 5/60 s, and the physics step shrinks from
        // 0.02 to 0.004. Setting 0 returns the step to 0.02.
        Assert.Equal(5, Time.timeScale);
        Assert.Equal(5f / 60, Time.deltaTime, 5);
        Assert.Equal(0.004f, Time.fixedDeltaTime, 6);
        setter.ChangePhysicsTimeScaleNormalized(0);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 6);

        pause.SetTimeScale(0);
        var stopped = body.transform.position;
        Player.Frames(10);
        Assert.Equal(stopped, body.transform.position);
        pause.SetTimeScale(1);
        Player.Frames(60);
        // At velocity 1 along z, 60 frames at timeScale 1 make one simulated second, so the body
        // moves about 1 unit.
        Assert.InRange(body.transform.position.z - stopped.z, 0.9f, 1.1f);
    }

    [Fact]
    public void ChangePositionTurnsTheTransformAndMovesItOutByTheBodysSize()
    {
        var body = new GameObject("Body").AddComponent<Rigidbody>();
        body.transform.position = new Vector3(10, 0, 0);
        body.transform.localScale = new Vector3(2, 2, 1);
        var planet = new Planet { rigidbody = body };
        var placed = new GameObject("Placed").transform;

        planet.ChangePosition(Vector3.forward, placed, new Vector3(0, 90, 0), 2);

        Assert.Equal(90, placed.eulerAngles.y, 3);
        Assert.Equal(10 + 3 * 2, placed.position.x, 3);
        Assert.Equal(0, placed.position.z, 3);
    }
}
