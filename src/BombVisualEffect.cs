/*
 * Plays one animator state when spawned, then hides the object once that state's length has
 * elapsed.
 */
using System.Collections;
using UnityEngine;

public class BombVisualEffect : VisualEffect 
{
    [SerializeField] private Animator anim;
    [SerializeField] private string animKey;

    public override void Spawn(Vector3 position) 
    {
        base.Spawn(position);
        StartCoroutine(Effect());
    }

    private IEnumerator Effect()
    {
        anim.Play(animKey);
        // Waits one frame so the state info describes the played state.
        yield return Utils.Yielder.waitForEndOfFrame;
        // Waiting one state length from layer 0 means the object hides after a single pass of the
        // clip, even if the clip loops.
        yield return Utils.Yielder.GetTimeYielder(anim.GetCurrentAnimatorStateInfo(0).length);
        gameObject.SetActive(false);
    }
}
