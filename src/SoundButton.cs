/*
 * Plays the sound effect named by its string argument through SoundSystem.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
    public void PlaySoundName(string name)
    {
        SoundSystem.soundEffects.PlaySoundEffect(name);
    }
}
