/*
 * Lays out the world map from this object's children. Init prepares the level factory first and
 * then loads the map. Loading scales the root to the camera's visible width and gives each map
 * part a consecutive range of level numbers. It registers each part with the WorldManager and sets
 * the map boundary from the top edge of the last child. Every child except the last must carry a
 * MapPart, and the last must carry a SpriteRenderer.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public string path;

    public float BASE_WIDTH;//the base width to check

    [SerializeField]
    private LevelFactory factory;

    /// <summary>
    /// Init map.
    /// </summary>
    public void Init()
    {
        // The factory is initialised before LoadMap because each MapPart pulls its level instances
        // from it.
        factory.Init();
        LoadMap();
    }

    private void LoadMap()
    {
        //Get something
        WorldManager manager = GameSystem.WorldManager;
        Transform root = transform;

        //Scale up to metch viewing area
        Vector2 scaleVector = CalculateScaleVector();

        //Calculate something
        float screenSize = Camera.main.orthographicSize;
        float height = 0;
        int indexcount = 0;

        // Scale and position are applied before any child is read, so the point positions and
        // sprite bounds used below are already in scaled world space.
        root.localScale = scaleVector;
        root.position = Vector3.zero;

        //Loop through all map part
        for (int i = 0; i < root.childCount - 1; i++)
        {
            Transform mapPartTf = root.GetChild(i);
            SpriteRenderer partSlprite = mapPartTf.GetComponent<SpriteRenderer>();

            MapPart part = mapPartTf.GetComponent<MapPart>();
            part.InitFrom(indexcount, factory);
            manager.AddMapPart(part);
            indexcount += part.levelCount;
        }
        Transform top = root.GetChild(root.childCount - 1);
        SpriteRenderer topSprite = top.GetComponent<SpriteRenderer>();
        // The map height is the top piece's world y plus its rendered sprite height, for example
        // 40 + 12 = 52.
        height = top.position.y + topSprite.bounds.size.y;

        GameSystem.WorldManager.worldmapBoundary.Set(0, height);

    }

    /// <summary>
    /// Computes a uniform scale that fits BASE_WIDTH to the camera's visible width.
    /// </summary>
    private Vector2 CalculateScaleVector()
    {
        Vector2 scaleVector = Vector2.zero;
        // For an orthographic camera, orthographicSize * 2 is the full visible height in world
        // units.
        float halfHeight = Camera.main.orthographicSize * 2f;
        float width = halfHeight * Screen.width / Screen.height;
        // For example, with orthographicSize 5 on a 1080x1920 screen, the visible width is 10 *
        // 0.5625 = 5.625. With BASE_WIDTH 7.2, each axis gets 5.625 * 100 / 7.2 = 78.125.
        scaleVector = new Vector2(width * 100 / BASE_WIDTH, width * 100 / BASE_WIDTH);
        return scaleVector;
    }
}
