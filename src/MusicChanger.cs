/*
 * On load, plays the clip whose index matches the loaded level, unless the source is already
 * playing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MusicChanger : MonoBehaviour
{
    public AudioClip[] audioC;
    public AudioSource source;
    public float level;
    public MusicChanger()
    {
    }

    public virtual void Start()
    {
        level = Application.loadedLevel;
        // audioC needs an entry for every level index used, or the lookup is out of range.
        if (audioC[(int)level].isReadyToPlay)
            if (!source.isPlaying)
            {
                source.clip = audioC[(int)level];
                source.Play();
            }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
