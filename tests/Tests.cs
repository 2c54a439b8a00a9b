/*
 * Tests the game's scripts on the scene that Race builds. Most tests start from Scene.Started,
 * which builds a fresh scene and sends Start once. They then drive frames through Race.Step, or
 * call messages directly, and read the scripts' public and static fields. Inputs, steering values,
 * gizmo lists and the scene are static and outlive a test, so some tests reset them before use.
 * Parallel runs are turned off because of this shared state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share static state (inputs, the scene), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    public static Race Started()
    {
        var race = new Race();
        race.Send("Start");
        return race;
    }
}

public class AICarScriptTests
{
    [Fact]
    public void FollowsTheRouteOfTheTaggedGroup()
    {
        var race = Scene.Started();
        // Five entries: the Waypoints root's own transform comes first, then its four children.
        Assert.Equal(5, race.ai.path.length);
        ((Transform)race.ai.path[1]).position = new Vector3(10, 0, 10);
        race.ai.currentPathObj = 1;
        race.ai.isBreaking = 1;
        race.Step(0.02f);
        Assert.Equal(10.6f, AICarScript.steerInput, 1);
        Assert.Equal(1, AICarScript.accelInput);
        Assert.Equal(1, AICarScript.brakeInput);
        Assert.Equal(1, AICarScript.ebrakeInput);
        Assert.Equal(28.6f, race.ai.currentSpeed, 3);
        Assert.Equal(1, race.ai.currentPathObj);
    }

    [Fact]
    public void MovesOnWithinReachAndWrapsAfterTheLastWaypoint()
    {
        var race = Scene.Started();
        race.ai.currentPathObj = 4;
        // At z 30 the car is 2 from the last waypoint at (0, 0, 32), inside distFromPath 4, so
        // index 4 moves on and wraps to 0.
        race.car.transform.position = new Vector3(0, 0, 30);
        race.Step(0.02f);
        Assert.Equal(0, race.ai.currentPathObj);
    }

    [Fact]
    public void RandomModePicksAnIndexWithinTheRoute()
    {
        var race = Scene.Started();
        race.ai.isRandom = true;
        // With a reach of 100, every waypoint is within reach on every frame, so each step makes a
        // pick; Step(0) keeps everything in place.
        race.ai.distFromPath = 100;
        var seen = Enumerable.Range(0, 100).Select(_ => { race.Step(0); return race.ai.currentPathObj; }).Distinct().ToList();
        Assert.All(seen, i => Assert.InRange(i, 0, 4));
        Assert.True(seen.Count > 1);
    }

    [Fact]
    public void SensorReportsAHitWithinReach()
    {
        var race = Scene.Started();
        // The rock's surface at z 39 is 37 ahead of the sensor at z 2, beyond the reach of 20, so
        // the sensor reports no hit and hitDis is -0.25.
        Assert.False(race.ai.ControlCollision(race.ai.frontSensor, 20));
        Assert.Equal(-0.25f, race.ai.hitDis);
        // Moved to z 7, the rock's near surface is 4 ahead of the sensor: the ray from z 2 meets
        // the sphere at 5 - √(25 - 24) = 4.
        GameObject.Find("Rock").transform.position = new Vector3(0, 0, 7);
        Assert.True(race.ai.ControlCollision(race.ai.frontSensor, 20));
        Assert.Equal(1.75f, race.ai.hitDis, 4);
    }
}

public class AIPathTests
{
    [Fact]
    public void EachWaypointButTheLastFacesTheNext()
    {
        var race = Scene.Started();
        var path = GameObject.FindGameObjectWithTag("Waypoint").transform;
        // Child 1 at (3, 16) faces child 2 at (-3, 24): the direction (-6, 0, 8) has length 10,
        // giving x -0.6.
        Assert.Equal(-0.6f, path.GetChild(1).forward.x, 3);
        // Child 2 at (-3, 24) faces child 3 at (0, 32): 3 / √73 ≈ 0.351.
        Assert.Equal(0.351f, path.GetChild(2).forward.x, 3);
        // The last child has nothing to face, so it keeps the identity rotation and its forward is
        // +z.
        Assert.Equal(1, path.GetChild(3).forward.z);
    }

    [Theory]
    [InlineData(true, 4)]
    [InlineData(false, 0)]
    public void DrawsThePathOnlyWithGizmosOn(bool drawGizmos, int count)
    {
        // Start is not sent here, and the static gizmo lists keep earlier draws, hence the
        // clearing.
        var race = new Race();
        Gizmos.lines.Clear();
        Gizmos.spheres.Clear();
        GameObject.FindGameObjectWithTag("Waypoint").GetComponent<AIPath>().drawGizmos = drawGizmos;
        race.Send("OnDrawGizmos");
        Assert.Equal(count, Gizmos.lines.Count);
        Assert.Equal(count, Gizmos.spheres.Count(s => s.radius == 0.5f && s.color.g == 1 && s.color.r == 0));
    }
}

public class DamageManagerTests
{
    [Fact]
    public void HitsPlayASoundAndTheThirdDestroysTheCar()
    {
        var race = Scene.Started();
        // HP starts at 100, so one hit of 40 leaves 60 and plays the Hit clip through a one-shot
        // object.
        race.Send("ApplyDamage", race.car, 40);
        Assert.Equal(60, race.damage.HP);
        var shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.True(shot.isPlaying);
        Assert.Equal("Hit", shot.clip.name);
        race.Send("ApplyDamage", race.car, 40);
        race.Send("ApplyDamage", race.car, 40);
        // 100 - 3 x 40 = -20; the third hit destroys the car and removes it from the scene.
        Assert.Equal(-20, race.damage.HP);
        Assert.False(race.car);
        Assert.Null(GameObject.FindGameObjectWithTag("Car"));
        // The explosion copy is placed at the car's last position.
        Assert.Equal(race.car.transform.position.z, GameObject.Find("Explosion(Clone)").transform.position.z);
        int objects = GameObject.scene.Count;
        // A direct call skips Send's checks; once the car is gone, further damage changes neither
        // HP nor the number of objects.
        race.damage.ApplyDamage(40);
        Assert.Equal(-20, race.damage.HP);
        Assert.Equal(objects, GameObject.scene.Count);
    }

    [Fact]
    public void AHitThatLeavesZeroDestroys()
    {
        var race = Scene.Started();
        // 40 - 40 = 0, so a hit that leaves exactly zero HP also destroys the car.
        race.damage.HP = 40;
        race.Send("ApplyDamage", race.car, 40);
        Assert.False(race.car);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
    }
}

public class FPSTests
{
    [Fact]
    public void ShowsThePanelOnlyWhileFramesAreSlow()
    {
        var race = Scene.Started();
        // Two frames of 0.25 s show the panel, and 25 frames of 0.02 s then hide it again.
        race.Step(0.25f);
        race.Step(0.25f);
        Assert.Equal(1, race.fps.background.alpha);
        for (int i = 0; i < 25; i++)
            race.Step(0.02f);
        Assert.Equal(0, race.fps.background.alpha);
    }
}

public class FinishTests
{
    [Fact]
    public void RecordsTheRootOfWhatEntered()
    {
        var race = Scene.Started();
        // The collider sits on the sensor, a child of the car, yet the root recorded is the car.
        var sensor = race.ai.frontSensor.gameObject.AddComponent<Collider>();
        race.finish.OnTriggerEnter(sensor);
        Assert.True(Finish.trigged);
        Assert.Same(race.car, Finish.triggedObj);
        race.finish.OnTriggerExit(sensor);
        Assert.False(Finish.trigged);
    }
}

public class GasScriptTests
{
    [Fact]
    public void SizesTheControlsToTheScreen()
    {
        var race = Scene.Started();
        // Each pedal and the boost get a 128 px square centred on the control's point; the
        // handbrake gets 256 px.
        foreach (var pedal in new[] { race.controls.gasPedal, race.controls.frenPedal, race.controls.boostButton })
            Assert.Equal((-64f, -64f, 128f, 128f), (pedal.pixelInset.x, pedal.pixelInset.y, pedal.pixelInset.width, pedal.pixelInset.height));
        var hand = race.controls.handBrakeTexture.pixelInset;
        Assert.Equal((-128f, -128f, 256f, 256f), (hand.x, hand.y, hand.width, hand.height));
    }

    [Fact]
    public void PedalsHandbrakeAndBoostFollowTheTouches()
    {
        var race = Scene.Started();
        // Gas is at (0.9 x 1280, 0.2 x 720) = (1152, 144), Fren at x 960, HandBrake at x 128, and
        // Boost at y 0.5 x 720 = 360.
        race.Step(0.02f, Race.Touch(1152, 144, TouchPhase.Stationary));
        Assert.Equal(1, GasScript.motor);
        race.Step(0.02f, Race.Touch(1152, 144, TouchPhase.Moved));
        Assert.Equal(0, GasScript.motor);
        race.Step(0.02f, Race.Touch(960, 144, TouchPhase.Stationary));
        Assert.Equal(-1, GasScript.motor);
        race.Step(0.02f, Race.Touch(960, 144, TouchPhase.Ended));
        Assert.Equal(0, GasScript.motor);
        race.Step(0.02f, Race.Touch(128, 144, TouchPhase.Began));
        Assert.True(GasScript.handbrake);
        Assert.Equal(1, GasScript.handbrakeinput);
        Assert.Equal("handBrake2", race.controls.handBrakeTexture.texture.name);
        race.Step(0.02f, Race.Touch(128, 144, TouchPhase.Ended));
        Assert.False(GasScript.handbrake);
        Assert.Equal(0, GasScript.handbrakeinput);
        Assert.Equal("handBrake1", race.controls.handBrakeTexture.texture.name);
        race.Step(0.02f, Race.Touch(1152, 360, TouchPhase.Began));
        Assert.True(GasScript.boost);
        race.Step(0.02f, Race.Touch(1152, 360, TouchPhase.Ended));
        Assert.False(GasScript.boost);
    }

    [Fact]
    public void SteersWithTheOnScreenControl()
    {
        var race = Scene.Started();
        // The centre is at 384 - 100 + 100 = 384, so 434 is 50 px right of it over a half-width of
        // 100: _egim is -0.5 and steer is 0.5. At 334 the signs flip.
        race.Step(0.02f, Race.Touch(434, 144, TouchPhase.Stationary));
        Assert.Equal(0.5f, GasScript.steer);
        Assert.True(race.wheel.enabled);
        race.Step(0.02f, Race.Touch(334, 144, TouchPhase.Moved));
        Assert.Equal(-0.5f, GasScript.steer);
        race.Step(0.02f, Race.Touch(334, 144, TouchPhase.Ended));
        Assert.Equal(0, GasScript.steer);
    }

    [Fact]
    public void SwitchSteersByTiltAndTurnsTheControlOff()
    {
        // Tilt is 0.1 when the race starts and switches and 0.4 later, and the test expects their
        // difference, 0.3. _egim is static, so it is reset first; the touch on the disabled
        // control then leaves it at 0.
        Input.acceleration = new Vector3(0.1f, 0, 0);
        mobileDirection._egim = 0;
        var race = Scene.Started();
        race.controls.Switch();
        Input.acceleration = new Vector3(0.4f, 0, 0);
        race.Step(0.02f);
        race.Step(0.02f, Race.Touch(434, 144, TouchPhase.Stationary));
        Assert.Equal(0.3f, GasScript.steer, 4);
        Assert.False(race.wheel.enabled);
        Assert.Equal(0, mobileDirection._egim);
        // The static tilt is restored so later tests start level.
        Input.acceleration = default(Vector3);
    }
}

public class LookAtFromPosTests
{
    [Fact]
    public void FollowsTheCarsCentreOfMass()
    {
        var race = Scene.Started();
        Assert.True(race.chase.rigidbody.freezeRotation);
        // Moves the car's centre of mass to (0, 1, 0), one unit above its origin.
        race.car.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, 1, 0);
        race.Step(1 / 6f);
        Assert.Same(race.car.transform, race.chase.target);
        var forward = race.chase.transform.forward;
        // The expected forward points from the camera's start (0, 3, -10) toward (0, 1, 0), so its
        // y is -2 / √104 ≈ -0.196.
        Assert.Equal(-2 / Vector3.Distance(new Vector3(0, 3, -10), new Vector3(0, 1, 0)), forward.y, 4);
        Assert.Equal(2 - 10 * forward.y, race.chase.transform.position.y, 4);
        Assert.Equal(-10 * forward.z, race.chase.transform.position.z, 4);
    }
}

public class MusicChangerTests
{
    [Theory]
    [InlineData(true, false, "Race theme")]
    [InlineData(false, false, null)]
    [InlineData(true, true, null)]
    public void PlaysTheLevelsClipWhenReadyAndIdle(bool ready, bool playing, string clip)
    {
        // Start is sent only after the clip and source are set up; the clip is assigned only when
        // clip 1 is ready and the source is idle.
        var race = new Race();
        race.music.audioC[1].isReadyToPlay = ready;
        race.music.source.isPlaying = playing;
        race.Send("Start");
        Assert.Equal(clip, race.music.source.clip?.name);
        Assert.Equal(ready || playing, race.music.source.isPlaying);
    }
}
