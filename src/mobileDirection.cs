using System;
using UnityEngine;

[Serializable]
public class mobileDirection : MonoBehaviour
{
    [NonSerialized]
    public static float _egim;

    public virtual void Update()
    {
        foreach (Touch hit in Input.touches)
        {
            if (!guiTexture.HitTest(hit.position))
                continue;
            // A held touch tilts by its offset from the centre as a share of half the width: negative
            // to the right, so GasScript's steer = -_egim is positive. Lifting the finger recentres.
            if (hit.phase == TouchPhase.Ended)
                _egim = 0;
            else
            {
                Rect inset = guiTexture.pixelInset;
                float centre = transform.position.x * Screen.width + inset.x + inset.width / 2;
                _egim = Mathf.Clamp((centre - hit.position.x) / (inset.width / 2), -1, 1);
            }
        }
    }

    public virtual void Main()
    {
    }
}
