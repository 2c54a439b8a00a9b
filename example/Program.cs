// The start: plays Unity's part for one short race. It builds one scene in code, as a scene file would hold it,
// calls Start once, then runs the player loop frame by frame and prints what the scripts produce.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Touches over the controls (1280 x 720): gas, brake, handbrake, boost, then the steering control held right.
var touchList = new (int from, int to, float x, float y, TouchPhase phase)[]
{
    (0, 19, 1152, 144, TouchPhase.Stationary), (20, 20, 1152, 144, TouchPhase.Moved),
    (25, 34, 960, 144, TouchPhase.Stationary), (35, 35, 960, 144, TouchPhase.Ended),
    (40, 40, 128, 144, TouchPhase.Began), (41, 44, 128, 144, TouchPhase.Stationary), (45, 45, 128, 144, TouchPhase.Ended),
    (50, 54, 1152, 360, TouchPhase.Stationary), (55, 55, 1152, 360, TouchPhase.Ended),
    (75, 89, 434, 144, TouchPhase.Stationary), (90, 90, 434, 144, TouchPhase.Ended),
};
// Constructing Race clears the shared scene list and builds every object; Start is then sent once,
// so each script sets itself up before the first frame.
var race = new Race();
race.Send("Start");
// This runs after Start because that is when the control insets are filled; the constructor leaves
// them empty.
foreach (var control in new[] { race.controls.gasPedal, race.controls.frenPedal, race.controls.handBrakeTexture, race.controls.boostButton })
    Console.WriteLine($"{control.gameObject.tag} inset: x {control.pixelInset.x} y {control.pixelInset.y} size {control.pixelInset.width}");
// With loadedLevel 1 the music script takes clip 1, Race theme, when that clip is ready and
// nothing is playing yet.
Console.WriteLine($"music: level {Application.loadedLevel} plays {race.music.source.clip.name}, playing {race.music.source.isPlaying}");
// AIPath has drawGizmos on, so the static Gizmos lists fill here; spheres[0] on the next line
// relies on at least one sphere being drawn.
race.Send("OnDrawGizmos");
Console.WriteLine($"gizmos: {Gizmos.lines.Count} lines, {Gizmos.spheres.Count} wire spheres of radius {Gizmos.spheres[0].radius}");
for (int frame = 0; frame < 120; frame++)
{
    // From frame 95 steering follows Input.acceleration, and the on-screen steering control is
    // disabled.
    if (frame == 95)
    {
        Input.acceleration = new Vector3(0.3f, 0, 0);
        race.controls.Switch();
        Console.WriteLine("Switch to tilt, acceleration.x 0.3");
    }
    // Each touch entry lasts from frame from to frame to, both included, and its point sits on a
    // control. Gas is at 0.9 x 1280, 0.2 x 720 = (1152, 144), Fren at x 960, HandBrake at x 128
    // and Boost at y 360; x 434 is 50 px right of the steering centre at 384. Frames 60 to 65 run
    // at 0.25 s, which shows the FPS panel.
    race.Step(frame >= 60 && frame < 66 ? 0.25f : 0.02f,
        touchList.Where(t => frame >= t.from && frame <= t.to).Select(t => Race.Touch(t.x, t.y, t.phase)).ToArray());
    // The host polls the front sensor with a reach of 20. The rock is the only collider a ray can
    // hit and its surface is at z 39, so nothing is reported until the sensor is within 20 of that
    // surface.
    bool hit = race.ai.ControlCollision(race.ai.frontSensor, 20);
    if (frame % 5 == 0)
        Console.WriteLine($"frame {frame,3}: AI waypoint {race.ai.currentPathObj} steer {AICarScript.steerInput:F2} accel {AICarScript.accelInput} speed {race.ai.currentSpeed:F1}"
            + $" | sensor {hit} hitDis {race.ai.hitDis:F2} | motor {GasScript.motor} handbrake {GasScript.handbrake} ({race.controls.handBrakeTexture.texture.name}) boost {GasScript.boost}"
            + $" steer {GasScript.steer:F2} wheel {race.wheel.enabled} | camera {race.chase.transform.position} | finish {Finish.trigged} {Finish.triggedObj?.name} | fps alpha {race.fps.background.alpha}");
    // Each hit takes 40 HP: 100 becomes 60 at frame 30 and 20 at frame 80, so the car lasts the
    // whole loop.
    if (frame == 30 || frame == 80)
    {
        race.Send("ApplyDamage", race.car, 40);
        // Find returns the first object named One shot audio; these objects are never removed, so
        // this stays true after the first hit.
        Console.WriteLine($"hit: HP {race.damage.HP}, one shot audio {(bool)GameObject.Find("One shot audio")}");
    }
}
// The third hit leaves -20 HP, which destroys the car and spawns the explosion copy. After that
// the car reference tests false, but its fields can still be read.
race.Send("ApplyDamage", race.car, 40);
Console.WriteLine($"hit: HP {race.damage.HP}, car destroyed {!race.car}, {GameObject.Find("Explosion(Clone)")?.name} at {GameObject.Find("Explosion(Clone)")?.transform.position}");

// The race scene and the host's part of the player loop.
public class Race
{
    public GameObject car;
    public AICarScript ai;
    public DamageManager damage;
    public Finish finish;
    public LookAtFromPos chase;
    public FPS fps;
    public GasScript controls;
    public mobileDirection wheel;
    public MusicChanger music;
    /// <summary>
    /// Holds every MonoBehaviour added through Add, in the order added; Send walks this list, so
    /// that order is also the order of the Start and Update calls.
    /// </summary>
    private List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    /// <summary>
    /// Holds the bodies that Step moves; only the car's body has a velocity, while the camera's
    /// stays at zero.
    /// </summary>
    private List<Rigidbody> bodies = new List<Rigidbody>();
    /// <summary>
    /// Records whether the car was inside the finish zone on the previous frame, so enter and exit
    /// fire only when that changes.
    /// </summary>
    private bool carInFinish;

    public Race()
    {
        // The scene list is static and outlives each Race; without clearing it, Find and the tag
        // searches would reach objects of an earlier race.
        GameObject.scene.Clear();
        // Control layout and HitTest turn screen fractions into pixels using these sizes.
        Screen.width = 1280;
        Screen.height = 720;
        Application.loadedLevel = 1;
        // The route's root is tagged Waypoint. GetComponentsInChildren lists an object's own
        // components first, so the root's transform at the origin is route entry 0, ahead of its
        // four children: five entries in all.
        var path = Add<AIPath>(Place("Waypoints", "Waypoint", 0, 0, 4));
        path.drawGizmos = true;
        path.rayColor = new Color(0, 1, 0, 1);
        foreach (var (x, z) in new[] { (0f, 8f), (3f, 16f), (-3f, 24f), (0f, 32f) })
            Place("Waypoint", "Untagged", x, 0, z).transform.parent = path.transform;

        // The car moves only through Step, at 10 units per second along z, which is 0.2 per 0.02 s
        // frame.
        car = Place("Car", "Car", 0, 0, 0);
        Add<Rigidbody>(car).velocity = new Vector3(0, 0, 10);
        Add<Collider>(car);
        ai = Add<AICarScript>(car);
        ai.distFromPath = 4;
        ai.isControll = true;
        // Parenting lets Step carry the sensor along with the car, since a transform here holds
        // only its world position.
        ai.frontSensor = Place("FrontSensor", "Untagged", 0, 0, 2).transform;
        ai.frontSensor.parent = car.transform;
        damage = Add<DamageManager>(car);
        damage.HitSound = new[] { new AudioClip { name = "Hit" } };
        // The effect object is itself part of the scene; Instantiate later adds a copy named
        // Explosion(Clone).
        damage.Effect = new GameObject("Explosion");
        // The rock is the only sphere collider, so it is all that Physics.Raycast can hit: its
        // centre is at z 40 and its radius is 1.
        Add<SphereCollider>(Place("Rock", "Untagged", 0, 0, 40)).radius = 1;
        // The finish has no collider; Step counts the car as inside while it is within 2 of this
        // point.
        finish = Add<Finish>(Place("Finish", "Untagged", 0, 0, 10));

        // The camera gets a Rigidbody with zero velocity, and the chase script is given the car's
        // transform to follow.
        var camera = Place("Camera", "MainCamera", 0, 3, -10);
        Add<Rigidbody>(camera);
        chase = Add<LookAtFromPos>(camera);
        chase.pos = car.transform;
        fps = Add<FPS>(Place("FPS", "Untagged", 0, 0, 0));
        fps.background = Add<UIPanel>(Place("Background", "Untagged", 0, 0, 0));
        fps.background.alpha = 0;

        // Each control object takes its tag as its name, and its position is a screen fraction:
        // Gas at (0.9, 0.2) is pixel (1152, 144).
        foreach (var (tag, x, y) in new[] { ("Gas", 0.9f, 0.2f), ("Fren", 0.75f, 0.2f), ("HandBrake", 0.1f, 0.2f), ("Boost", 0.9f, 0.5f) })
            Add<GUITexture>(Place(tag, tag, x, y, 0));
        var steering = Place("Steering", "Untagged", 0.3f, 0.2f, 0);
        // This is a 200 x 100 inset centred on pixel (384, 144), which is 0.3 x 1280, 0.2 x 720.
        Add<GUITexture>(steering).pixelInset = new Rect { x = -100, y = -50, width = 200, height = 100 };
        wheel = Add<mobileDirection>(steering);
        controls = Add<GasScript>(Place("Controls", "Untagged", 0, 0, 0));
        controls.direction = wheel;
        controls.handBrake1 = new Texture2D { name = "handBrake1" };
        controls.handBrake2 = new Texture2D { name = "handBrake2" };
        // The handbrake starts on handBrake1; pressing it swaps in handBrake2, and lifting the
        // finger swaps it back.
        GameObject.FindGameObjectWithTag("HandBrake").guiTexture.texture = controls.handBrake1;

        music = Add<MusicChanger>(Place("Music", "Untagged", 0, 0, 0));
        // An AudioSource is a Behaviour, not a MonoBehaviour, so Add does not list it as a script.
        music.source = Add<AudioSource>(music.gameObject);
        music.audioC = new[] { new AudioClip { name = "Menu theme" }, new AudioClip { name = "Race theme" } };
    }

    private static GameObject Place(string name, string tag, float x, float y, float z)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Components added here are tracked for Send and Step; components added straight through
    /// AddComponent are not.
    /// </summary>
    private T Add<T>(GameObject g) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        if (c is MonoBehaviour script)
            scripts.Add(script);
        if (c is Rigidbody body)
            bodies.Add(body);
        return c;
    }

    public static Touch Touch(float x, float y, TouchPhase phase) => new Touch { position = new Vector2(x, y), phase = phase };

    // As Unity's messages: each enabled script (of the target, when one is named) that has the method is called.
    public void Send(string message, GameObject target = null, params object[] args)
    {
        // A destroyed object's scripts test false and are skipped. GetMethod looks up a public
        // method by name and gives null when there is none, so a script without the message is
        // passed over. args must match the method's parameters.
        foreach (var script in scripts)
            if (script && script.enabled && (target == null || script.gameObject == target))
                script.GetType().GetMethod(message)?.Invoke(script, args);
    }

    // One frame: input, Update, LateUpdate, then the physics step moves each body (with its children) and fires the finish trigger.
    public void Step(float deltaTime, params Touch[] touches)
    {
        // The scripts read these statics during Update, so they are set before it runs.
        Time.deltaTime = deltaTime;
        Input.touches = touches;
        Send("Update");
        Send("LateUpdate");
        // Destroyed bodies are skipped. Every transform under a body moves by velocity times
        // deltaTime, because a parent's move does not carry its children here. At 10 along z and
        // 0.02 s, the car and its sensor each move 0.2.
        foreach (var body in bodies.Where(b => b))
            foreach (Transform t in body.GetComponentsInChildren(typeof(Transform)))
                t.position = t.position + body.velocity * deltaTime;
        // A destroyed car counts as outside, which fires an exit if it was inside on the previous
        // frame.
        bool inside = car && Vector3.Distance(car.transform.position, finish.transform.position) < 2;
        if (inside && !carInFinish)
            finish.OnTriggerEnter(car.GetComponent<Collider>());
        else if (!inside && carInFinish)
            finish.OnTriggerExit(car.GetComponent<Collider>());
        carInFinish = inside;
    }
}
