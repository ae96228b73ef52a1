using UnityEngine;

/// <summary>
/// Base for the units listed in SUGame. Init is called from its Awake.
/// </summary>
public abstract class BaseSUUnit : MonoBehaviour
{
    public abstract void Init();
}
