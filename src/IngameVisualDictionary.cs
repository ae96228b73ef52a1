/*
 * Visual dictionary that also shows or hides one serialized object, and that VisualSystem finds
 * under its own exact type.
 */
using UnityEngine;

public class IngameVisualDictionary : BaseVisualDictionary{
    [SerializeField]
    private GameObject effectModeObj;

    public void ToggleEffectMode(bool toggle)
    {
        effectModeObj.SetActive(toggle);
    }
}
