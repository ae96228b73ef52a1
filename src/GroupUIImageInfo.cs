/*
 * Holds one UI Image and two sprites; Set(true) shows on, Set(false) shows off.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GroupUIImageInfo
{
    public Image target;
    public Sprite on;
    public Sprite off;

    public void Set(bool enable)
    {
        target.sprite = enable ? on : off;
    }
}
