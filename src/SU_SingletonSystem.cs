/*
 * Base for persistent singleton systems. Instance returns the registered component, searching the
 * scene for one if none is set yet. Awake keeps the first instance alive across scene loads,
 * optionally starts it, and destroys any later duplicate; OnDestroy clears the slot. StartSystem
 * sets progress to 1, which loaders read as finished.
 */
using UnityEngine;

public class SU_SingletonSystem<T> : MonoBehaviour, ISystem where T : MonoBehaviour, new()
{
    private static T instance;

    [SerializeField]
    protected bool initAtStart = false;

    protected float m_progress;

    public static T Instance
    {

        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = GetComponent<T>();
            if (initAtStart == true)
                StartSystem();
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public virtual float progress
    {
        get
        {
            return m_progress;
        }
    }

    public virtual void StartSystem()
    {
        m_progress = 1;
    }

    public virtual void ShutdownSystem()
    {

    }
    protected virtual void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
