/*
 * Registers itself with the gameplay system at Start and hides; SetActive shows or hides it later.
 */
using UnityEngine;

public class RotateBubbleObject : MonoBehaviour 
{
    void Start()
    {
        GameSystem.Gameplay.RegisterObject(this);
        gameObject.SetActive(false);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
