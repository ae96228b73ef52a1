/*
 * Loads every AudioClip under a Resources path when constructed and serves the clips by name.
 * LoadFromPath is the only way to create one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundDictionary {

    private Dictionary<string, AudioClip> dicts;

    private SoundDictionary(string path)
    {
        this.dicts = new Dictionary<string, AudioClip>();
        AudioClip[] sounds = Resources.LoadAll<AudioClip>(path);
        foreach (var sound in sounds)
        {
            // Two clips with the same name make Add throw.
            this.dicts.Add(sound.name, sound);
        }
    }

    public static SoundDictionary LoadFromPath(string path)
    {
        return new SoundDictionary(path);
    }
    /// <summary>
    /// An unknown name gives null.
    /// </summary>
    public AudioClip GetClip(string name)
    {
        if (dicts.ContainsKey(name))
        {
            return dicts[name];
        }
        return null;
    }
}
