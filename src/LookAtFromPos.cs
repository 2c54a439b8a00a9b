/*
 * Keeps a camera-like object aimed at a target and, when pos is set, places it above and behind
 * that point each frame.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LookAtFromPos : MonoBehaviour
{
    public Transform pos;
    public Transform target;
    public float damping;
    public float positionZ;
    public float positionY;
    public LookAtFromPos()
    {
        damping = 6.0f;
        positionZ = -10;
        positionY = 2;
    }

    /// <summary>
    /// LateUpdate runs after the frame's Update calls, so the aim uses the target's position for
    /// that frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        // Without a target, the first object tagged Car is used, so one must exist.
        if (!target)
            target = GameObject.FindGameObjectWithTag("Car").transform;
        var vector = default(Vector3);
        if (target.rigidbody)
            vector = target.rigidbody.worldCenterOfMass;
        else
            vector = target.position;
        var rotation = Quaternion.LookRotation(vector - transform.position);
        // At 60 fps with damping 6, t is 0.1, so each frame turns a tenth of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
        if (pos)
            transform.position = pos.transform.position + UnityEngine.Vector3.up * positionY + transform.forward * positionZ;
    }

    public virtual void Start()
    {
        // Freezing rotation stops physics from turning the object against the rotation set above.
        if (rigidbody)
            rigidbody.freezeRotation = true;
    }

    public virtual void Main()
    {
    }
}
