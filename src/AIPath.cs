/*
 * Ties the child Transforms of one object into a path. At runtime it turns each child toward the
 * next one. In the editor it can draw the path as lines with a sphere at each node.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AIPath : MonoBehaviour
{
    public Array path;
    public bool drawGizmos;
    public Color rayColor;
    public AIPath()
    {
        path = new Array();
        drawGizmos = false;
        rayColor = Color.white;
    }

    public virtual void Start()
    {
        int j = this.transform.childCount - 1;
        // The loop stops one short of the end because the last child has no successor, so it keeps
        // its own rotation.
        for (int i = 0; i < j; i++)
        {
            this.transform.GetChild(i).LookAt(this.transform.GetChild(i + 1));
        }
    }

    public virtual void OnDrawGizmos()
    {
        if (!drawGizmos)
        {
            return;
        }
        Gizmos.color = rayColor;
        var components = (Array)transform.GetComponentsInChildren(typeof(Transform));
        // The list is rebuilt on every gizmo draw, so edits to the hierarchy show up at once; the
        // root's own Transform comes first.
        path.Clear();
        foreach (Transform path_obj in components)
        {
            path.Add(path_obj);
        }
        for (int i = 0; i < path.length; i++)
        {
            var pathNode = path[i] as Transform;
            var position = pathNode.position;
            // The first entry gets no sphere and only acts as the start of the first line.
            if (i > 0)
            {
                var previousNode = path[i - 1] as Transform;
                var previousPosition = previousNode.position;
                Gizmos.DrawLine(previousPosition, position);
                Gizmos.DrawWireSphere(position, 0.5f);
            }
        }
    }

    public virtual void Main()
    {
    }
}
