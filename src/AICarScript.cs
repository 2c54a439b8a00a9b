/*
 * Steers a car along a randomly chosen waypoint group. Start gathers that group's Transforms into
 * path. Each Update steers toward path[currentPathObj], moves to another node once it is within
 * distFromPath, and writes steering, throttle and brake into static fields. ControlCollision is a
 * separate raycast helper that reports whether a sensor sees something and stores a distance in
 * hitDis.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AICarScript : MonoBehaviour
{
    public Array path;
    public GameObject[] pathGroup;
    public float maxSteer;
    public float currentSpeed;
    public float distance;
    public int currentPathObj;
    public float distFromPath;
    public float isBreaking;
    public bool isControll;
    public float newSteer;
    public float hitDis;
    public bool isRandom;
    public Array path_objs;
    public string pointTag;
    public Transform rightSensor;
    public Transform leftSensor;
    public Transform right2Sensor;
    public Transform left2Sensor;
    public Transform frontSensor;
    public float time;
    [NonSerialized]
    public static float steerInput;
    [NonSerialized]
    public static float accelInput;
    [NonSerialized]
    public static float brakeInput;
    [NonSerialized]
    public static float ebrakeInput;
    public AICarScript()
    {
        maxSteer = 15.0f;
        distFromPath = 20;
        pointTag = "Waypoint";
    }

    public virtual void Start()
    {
        // At least one object must carry pointTag; with none, Range(0, 0) returns 0 and indexing
        // the empty array fails.
        pathGroup = GameObject.FindGameObjectsWithTag(pointTag);
        GetPath();
    }

    public virtual void GetPath()
    {
        // GetComponentsInChildren includes the group's own Transform, so path[0] is the group root
        // and its children follow in hierarchy order.
        path_objs = (Array)pathGroup[UnityEngine.Random.Range(0, pathGroup.Length)].GetComponentsInChildren(typeof(Transform));
        path = new Array();
        foreach (Transform path_obj in path_objs)
        {
            path.Add(path_obj);
        }
    }

    public virtual void Update()
    {
        GetSteer();
        if (isControll)
            accelInput = 1;
        else
            accelInput = 0;
        SetBrake();
        GetSpeed();
    }

    public virtual void GetSteer()
    {
        var pathNode = path[currentPathObj] as Transform;
        var vector = transform.InverseTransformPoint(pathNode.position);
        // Steer is maxSteer times the sine of the angle to the node in local space; a node at
        // local (5, 0, 5) gives 15 × 5/7.07 ≈ 10.6.
        newSteer = maxSteer * (vector.x / vector.magnitude);
        distance = Vector3.Distance(transform.position, pathNode.position);
        // Inside distFromPath (default 20) the car takes the next index, or a random one when
        // isRandom is set.
        if (!(vector.magnitude > distFromPath))
            if (isRandom)
                currentPathObj = UnityEngine.Random.Range(0, path_objs.length);
            else
                currentPathObj++;
        if (currentPathObj >= path.length)
            currentPathObj = 0;
        steerInput = newSteer;
    }

    public virtual void GetSpeed()
    {
        // Velocity is projected onto forward and right only, so vertical motion is left out before
        // scaling.
        currentSpeed = new Vector2(Vector3.Dot(rigidbody.velocity, transform.forward), Vector3.Dot(rigidbody.velocity, transform.right)).magnitude * 2.86f;
    }

    public virtual void SetBrake()
    {
        brakeInput = isBreaking;
        ebrakeInput = isBreaking;
    }

    public virtual bool ControlCollision(Transform sensor, float Reach)
    {
        RaycastHit hit = default(RaycastHit);
        bool onGround = default(bool);
        Vector3 forward = sensor.TransformDirection(Vector3.forward);
        if (UnityEngine.Physics.Raycast(sensor.position, forward, out hit, Reach))
            onGround = true;
        else
            onGround = false;
        // A Lerp at 0.5 is the midpoint, (distance − 0.5)/2, so a hit at 4 units gives 1.75.
        hitDis = Mathf.Lerp(hit.distance, -0.5f, 0.5f);
        return onGround;
    }

    public virtual void Main()
    {
    }
}
