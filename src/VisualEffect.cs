/*
 * Base for pooled visual effects: an effect is free while its GameObject is inactive, and Spawn
 * activates it at a local position. Init must run before Spawn, because Spawn uses the transform
 * that Init caches.
 */
using UnityEngine;

public class VisualEffect : MonoBehaviour
{

    protected Transform tf;

    [SerializeField]
    private bool forceStartWithOriginalLocalScale = true;

    public virtual void Init()
    {
        tf = transform;
        // With the flag set, an effect starts at scale 1 whatever scale the clone was instantiated
        // with.
        if (forceStartWithOriginalLocalScale)
        {
            tf.localScale = Vector3.one;
        }
    }
    public virtual bool IsAvaiable
    {
        get
        {
            return !gameObject.activeInHierarchy;
        }
    }

    public virtual void Spawn(Vector3 position)
    {
        this.gameObject.SetActive(true);
        // A local position, so it is relative to the parent, which BaseVisualDictionary sets to
        // its rootPosition.
        tf.localPosition = position;
    }
}
