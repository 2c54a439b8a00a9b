/*
 * Averages the frame rate over each updateInterval and shows the background panel only while that
 * average is below 5.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FPS : MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;
    public UIPanel background;
    public FPS()
    {
        updateInterval = 0.5f;
    }

    public virtual void Start()
    {
        timeleft = updateInterval;
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its own rate scaled by timeScale; at timeScale 0 the sum stays 0 and the
        // panel shows.
        accum += Time.timeScale / Time.deltaTime;
        frames++;
        if (!(timeleft > 0)) {
            // Thirty frames at 1/60 s add up to 1800, an average of 60, so alpha becomes 0.
            if (!(accum / frames >= 5))
                background.alpha = 1;
            else
                background.alpha = 0;
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }

    public virtual void Main()
    {
    }
}
