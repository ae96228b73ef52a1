/*
 * Finds a single ResourceSystem, either the first one to wake or one located in the scene on
 * demand, and exposes its serialized SpriteMapper through a static property.
 */
using UnityEngine;

public class ResourceSystem : MonoBehaviour
{

    private static ResourceSystem instance;
    public static ResourceSystem Instance
    {
        get
        {
            // The lazy lookup covers access before any Awake has run, and the field stays null
            // when no ResourceSystem is loaded.
            if (instance == null)
            {
                instance = Object.FindObjectOfType<ResourceSystem>();
            }
            return instance;
        }
    }
    [SerializeField] private SpriteMapper m_spriteMapper;
    void Awake()
    {
        // Keeps the first instance it sees, so later ones do not replace it.
        if (instance == null)
        {
            instance = this;
        }
    }


    /// <summary>
    /// The two checks only log, and the mapper field is returned as it is, including null when
    /// unassigned.
    /// </summary>
    public static SpriteMapper spriteMapper
    {
        get
        {
            if (Instance == null)
            {
                Debug.Log("WTF Instance is null?");
            }
            if (Instance.m_spriteMapper == null)
            {
                Debug.Log("Omfg?");
            }
            return Instance.m_spriteMapper;
        }
    }
}
