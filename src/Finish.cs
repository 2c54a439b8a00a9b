/*
 * Records in static fields which root object last entered this trigger and whether something is
 * still inside.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Finish : MonoBehaviour
{
    [NonSerialized]
    public static GameObject triggedObj;
    [NonSerialized]
    public static bool trigged;

    public virtual void OnTriggerEnter(Collider col)
    {
        triggedObj = null;
        // The root is stored, so a hit on any child collider reports the whole object.
        triggedObj = col.transform.root.gameObject;
        trigged = true;
    }

    public virtual void OnTriggerExit(Collider col)
    {
        // Only the flag is cleared; triggedObj keeps the last object.
        trigged = false;
    }

    public virtual void Main()
    {
    }
}
