/*
 * Plays one-shot sound effects, taking a SoundInstance from the shared factory on each call. The
 * mute flag is loaded from PlayerPrefs at Init. Mute and Unmute change it only in memory, while
 * Toggle also stores and saves it.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{

    private SoundDictionary dictionary;
    private SoundInstanceFactory factory;
    private string key_soundFx = "__SOUNDFX__";
    private bool m_isMute;

    public void Init(SoundDictionary dictionary, SoundInstanceFactory factory)
    {
        this.dictionary = dictionary;
        this.factory = factory;
        this.m_isMute = PlayerPrefs.GetInt(key_soundFx, 0) == 1;
    }

    /// <summary>
    /// Does nothing when muted, before Init, or for an unknown name. The OneShot instance
    /// deactivates itself after the clip's length, which makes it available again.
    /// </summary>
    public void PlaySoundEffect(string soundName, float volume = 1)
    {
        if (m_isMute) return;
        if (dictionary != null && factory != null)
        {
            AudioClip clip = dictionary.GetClip(soundName);
            if (clip != null)
            {
                SoundInstance inst = factory.GetInstance();
                inst.SetClip(clip, SoundPlayingMode.OneShot, volume);
            }
        }
    }

    public bool isMute
    {
        get
        {
            return this.m_isMute;
        }
    }
    public void Mute()
    {
        m_isMute = true;
    }

    public void Unmute()
    {
        m_isMute = false;
    }

    public void Toggle()
    {
        m_isMute = !m_isMute;
        PlayerPrefs.SetInt(key_soundFx, m_isMute ? 1 : 0);
        PlayerPrefs.Save();
    }
}
