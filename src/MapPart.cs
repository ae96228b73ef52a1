/*
 * A map segment whose first child holds one point per level. InitFrom places a LevelInstance from
 * the factory on each point and numbers them consecutively from a starting level. The getters then
 * look points and instances up by index within this part.
 */
using UnityEngine;

public class MapPart : MonoBehaviour
{
    [SerializeField]
    private int m_levelCount;
    private Transform pointRoot;

    public int levelCount { get { return m_levelCount; } }

    /// <summary>
    /// Creates a level instance on every point of this part.
    /// </summary>
    public void InitFrom(int level, LevelFactory factory)
    {
        // The point count, not the serialized value, becomes the level count, so it always matches
        // the children present.
        pointRoot = transform.GetChild(0);
        m_levelCount = pointRoot.childCount;
        if (m_levelCount == 0)
        {
            Debug.Log("world " + name + " does not have any point. Are you sure?");
        }

        // This is the reciprocal of the part's x scale applied to all three axes; for example, a
        // scale of 2 gives (0.5, 0.5, 0.5).
        Vector3 inverseScale = Vector3.one * 1f / transform.localScale.x;
        for (int i = 0; i < m_levelCount; i++)
        {
            LevelInstance instance = factory.GetInstance();
            instance.SetPosition(pointRoot.GetChild(i).position);
            instance.SetLevel(level + i);
            instance.SetParent(pointRoot.GetChild(i), inverseScale);
        }
    }

    /// <summary>
    /// The level argument is a local child index within this part, not the global number passed to
    /// InitFrom.
    /// </summary>
    public Vector3 GetLevelPosition(int level)
    {
        return pointRoot.GetChild(level).position;
    }

    public LevelInstance GetLevel(int level)
    {
        // Reads the LevelInstance component from the first child of the given point.
        return pointRoot.GetChild(level).GetChild(0).GetComponent<LevelInstance>();
    }
}
