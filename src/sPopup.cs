/*
 * Base popup that registers with UISystem in Start and hides itself. Close asks UISystem to close
 * it, which calls ForceClose. ForceClose and Hide report to UISystem and then deactivate, and
 * UISystem acts on the report only for the popup it is closing.
 */
using UnityEngine;

public class sPopup : MonoBehaviour{
    protected virtual void Start()
    {
        UISystem.RegisterPopup(this);
        gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        UISystem.PopupCloseCallback(this);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Goes through UISystem, so currentPopup is cleared and the close handshake is tracked.
    /// </summary>
    public void Close()
    {
        UISystem.ClosePopup(this);
    }

    public virtual void ForceClose()
    {
        // The report comes before deactivation and, when called from UISystem.ClosePopup, runs
        // while that call is still in progress.
        UISystem.PopupCloseCallback(this);
        gameObject.SetActive(false);
    }

    protected virtual void OnDestroy() { }
}
