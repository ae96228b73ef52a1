/*
 * Popup that plays the animator state named key_show when shown and key_hide when closed. It
 * reports the close to UISystem only after the hide animation has had time to run, so UISystem
 * keeps other popups waiting until then.
 */
using UnityEngine;
using System.Collections;

public class sAnimatePopup : sPopup
{
    [SerializeField]
    protected Animator animator;
    [SerializeField]
    protected string key_show;
    [SerializeField]
    protected string key_hide;

    public override void Show()
    {
        base.Show();
        animator.Play(key_show);
    }

    public override void ForceClose()
    {
        // Does not call the base, so UISystem learns of the close only at the end of
        // WaitAnimation.
        StartCoroutine(WaitAnimation());
    }

    protected IEnumerator WaitAnimation()
    {
        animator.Play(key_hide);

        // Waiting one frame lets the animator switch to the hide state before its length is read,
        // and 0.2 s more is added on top.
        yield return Utils.Yielder.waitForEndOfFrame;
        var time = animator.GetCurrentAnimatorStateInfo(0).length + 0.2f;
        yield return Utils.Yielder.GetTimeYielder(time);
        // Reported before deactivation, so UISystem can show a queued popup as this one goes away.
        UISystem.PopupCloseCallback(this);
        gameObject.SetActive(false);
    }
}
