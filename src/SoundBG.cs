/*
 * Plays looping background music on one SoundInstance that Init takes from the factory, so Init
 * must run before any other member. Mute state lives in PlayerPrefs under key_soundBG, with 1 for
 * muted and 0 for unmuted. It is read at Init and written on each change.
 */
using UnityEngine;

public class SoundBG : MonoBehaviour {

    private SoundDictionary soundDictionary;
    private SoundInstance soundInstance;

    private string key_soundBG = "__SOUNDBG__";
    /// <summary>
    /// Looping mode restarts playback only when the clip differs, so calling again with the same
    /// name just changes the volume. After Stop the clip is cleared, so the same name plays again.
    /// </summary>
    public void PlayBackgroundSound(string soundName,float volume = 0.15f)
    {
        this.soundInstance.SetClip(soundDictionary.GetClip(soundName), SoundPlayingMode.Looping, volume);
    }

    public void Init(SoundDictionary soundDictionary,SoundInstanceFactory factory)
    {
        this.soundDictionary = soundDictionary;
        this.soundInstance = factory.GetInstance();
        this.soundInstance.SetMute(PlayerPrefs.GetInt(key_soundBG, 0) ==1);
    }

    public void Stop()
    {
        this.soundInstance.Stop();
    }

    /// <summary>
    /// Writes the preference without calling PlayerPrefs.Save, unlike Toggle.
    /// </summary>
    public void Mute()
    {
        this.soundInstance.SetMute(true);
        PlayerPrefs.SetInt(key_soundBG, 1);
    }

    public void Unmute()
    {
        this.soundInstance.SetMute(false);
        PlayerPrefs.SetInt(key_soundBG, 0);
    }
    public void Toggle()
    {
        this.soundInstance.SetMute(!this.soundInstance.isMute);
        // Reads isMute after flipping it, so the stored value matches the new state.
        PlayerPrefs.SetInt(key_soundBG, this.soundInstance.isMute ? 1 : 0);
        PlayerPrefs.Save();
    }
    public bool isMute
    {
        get
        {
            return this.soundInstance.isMute;
        }
    }
}
