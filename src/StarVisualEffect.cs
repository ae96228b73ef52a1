/*
 * Plays the particle system, child systems included, then hides the object after a fixed
 * serialized time.
 */
using System.Collections;
using UnityEngine;

public class StarVisualEffect : VisualEffect 
{
    [SerializeField] private float animTime;
    [SerializeField] private ParticleSystem particle;

    public void StartFX() 
    {
        gameObject.SetActive(true);
        StartCoroutine(WaitAndEnd());
    }

    private IEnumerator WaitAndEnd()
    {
        particle.Play(true);
        // Hiding after animTime stops any particles still alive at that moment, whatever the
        // particle system's own duration.
        yield return Utils.Yielder.GetTimeYielder(animTime);
        gameObject.SetActive(false);
    }
}
