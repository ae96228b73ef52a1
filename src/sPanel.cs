/*
 * Base screen panel that registers with UISystem in Start and hides itself. UISystem then opens
 * and closes it by toggling its GameObject.
 */
using UnityEngine;

public class sPanel : MonoBehaviour
{
    protected virtual void Start()
    {
        UISystem.RegisterPanel(this);
        // Every ordinary panel starts hidden until UISystem opens it.
        gameObject.SetActive(false);
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// UISystem calls this on a back press while this panel is current and no popup is, and the
    /// base does nothing.
    /// </summary>
    public virtual void OnPhysicBackButtonDown() { }

    protected virtual void OnDestroy() { }
}
