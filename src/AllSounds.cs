/*
 * Looks up a sound's name string by using the SoundNames value as an index into testSound.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllSounds:MonoBehaviour
{
    public bool showSettings;
    [HideInInspector]
    public List<string> testSound;

    public string GetSoundName(SoundNames soundName)
    {
        return testSound[(int)soundName];
    }
}
