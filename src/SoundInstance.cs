/*
 * Poolable audio player that counts as available while its GameObject is inactive. SetClip
 * activates it and plays either once, after which a coroutine deactivates it, or in a loop, which
 * leaves it active until something else hides it.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(AudioSource))]
public class SoundInstance : FactoryInstance {

    [SerializeField]
    private AudioSource m_source;

    /// <summary>
    /// The pending deactivation from the latest one-shot play.
    /// </summary>
    Coroutine coroutine;

    public override void Init()
    {
        gameObject.SetActive(false);
    }
    public override bool isAvaiable
    {
        get
        {
            return !gameObject.activeInHierarchy;
        }
    }
    public void SetClip(AudioClip clip, SoundPlayingMode mode = SoundPlayingMode.OneShot, float volume = 0.6f)
    {
        gameObject.SetActive(true);
        // Compared before the clip is overwritten, so looping mode can tell a new track from a
        // repeat.
        bool check = !clip.Equals(this.m_source.clip);
        this.m_source.clip = clip;
        this.m_source.volume = volume;
        switch (mode)
        {
            case SoundPlayingMode.OneShot:
                // Stopping the earlier wait keeps it from deactivating the object partway through
                // the new clip.
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                    coroutine = null;
                }
                this.m_source.loop = false;
                this.m_source.Play();
                coroutine = this.StartCoroutine(Wait(clip.length));
                break;
            case SoundPlayingMode.Looping:
                if (check)
                {
                    this.m_source.Play();
                }
                // No deactivation coroutine runs here, so isAvaiable stays false and the instance
                // stays with its user.
                this.m_source.loop = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the clip so the next looping SetClip sees a different clip and plays it. The object
    /// stays active.
    /// </summary>
    public void Stop()
    {
        this.m_source.Stop();
        this.m_source.clip = null;
    }


    IEnumerator Wait(float length)
    {
        // WaitForSeconds follows Time.timeScale, so at a time scale of 0 the instance never frees
        // itself.
        yield return Utils.Yielder.GetTimeYielder(length);
        gameObject.SetActive(false);
    }
    public void SetMute(bool mute)
    {
        this.m_source.mute = mute;
    }
    public bool isMute
    {
        get
        {
            return this.m_source.mute;
        }
    }
}
