/*
 * Maps names to sprites through a serialized array that is searched linearly on each call.
 */
using UnityEngine;

public class SpriteMapper : MonoBehaviour
{

    [SerializeField] private SpriteMapperElement[] mappers;

    /// <summary>
    /// The first matching entry wins, and the result is null when none matches. The name compared
    /// is the element's own field, not a Unity object name.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        foreach (var elem in mappers)
        {
            if(elem.name.Equals(name))
            {
                return elem.sprite;
            }
        }
        return null;
    }
}

[System.Serializable]
public class SpriteMapperElement
{
    public string name;
    public Sprite sprite;
}
