/*
 * Manages the world map. On Awake it registers with GameSystem, creates its boundary and part
 * list, and initializes the map generator, then places the bird marker on the profile's highest
 * level and looks there. Global level indices are turned into a map part and a local index by
 * subtracting each part's levelCount in order. BirdMove animates the bird to the next level over
 * 1.8 seconds and then opens the prestart popup, while isBirdMoving stops ClickAt from moving the
 * bird in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldManager : MonoBehaviour
{
    WorldMapBoundary m_boundary;

    [SerializeField]
    MapGenerator mapGenerator;

    List<MapPart> parts;

    [SerializeField]
    Transform bird;
    bool isBirdMoving = false;

    int lookingLevel;

    public WorldMapBoundary worldmapBoundary
    {
        get
        {
            return m_boundary;
        }
    }
    void Awake()
    {
        GameSystem.RegisterWorldManager(this);
        // Must run before mapGenerator.Init and the level lookups, since parts and m_boundary are
        // null until they are set here.
        Init();
        mapGenerator.Init();

        //set bird position
        var highestLevel = ProfileSystem.localProfile.Profile.data.highestLevel;
        SetBirdPositionAbsolutely(GetLevelPosition(highestLevel));
        SetLookingAt(highestLevel);
    }

    public void Init()
    {
        m_boundary = new WorldMapBoundary();

        parts = new List<MapPart>();
    }

    public void AddMapPart(MapPart part)
    {
        parts.Add(part);
    }

    public Vector3 GetLevelPosition(int level)
    {
        var p = parts[0];
        int i = 0;
        // E.g. with parts of 20 and 30 levels, level 25 skips the first part and becomes local
        // level 5 of the second; level must stay below the total of all levelCount values.
        while (level >= p.levelCount)
        {
            level -= p.levelCount;
            p = parts[++i];
        }

        return p.GetLevelPosition(level);
    }

    public void ClickAt(int level)
    {
        if (!isBirdMoving)
        {
            SetBirdPositionAbsolutely(GetLevelPosition(level));
            lookingLevel = level;
        }
    }

    public void SetBirdPositionAbsolutely(Vector3 position)
    {
        bird.position = position;
    }

    public void MoveBirdToPosition(int level)
    {

    }

    public void MoveToNextPosition()
    {
        StartCoroutine(BirdMove());
    }

    IEnumerator BirdMove()
    {
        isBirdMoving = true;

        Debug.Log(GameSystem.Gameplay.gameSession.Level);
        // At the last level (359 with MAX_LEVEL 360) there is no next level, so the popup reopens
        // the current one.
        if (GameSystem.Gameplay.gameSession.Level >= GameSystem.MAX_LEVEL - 1)
        {
            UISystem.ShowPopup<PopupPrestart>().LoadInfoLevel(GameSystem.Gameplay.gameSession.Level);
            isBirdMoving = false;
        }
        else
        {
            float animTime = 1.8f;
            float time = 0;
            float timeIncreaseRate = 1.0f / animTime;
            Vector3 cur = bird.position;
            Vector3 target = GetLevelPosition(GameSystem.Gameplay.gameSession.Level + 1);
            while (time < 1)
            {
                // time advances by deltaTime / 1.8, so at 60 frames per second each frame adds
                // about 0.0093 and the walk takes about 108 frames.
                time += timeIncreaseRate * Time.deltaTime;
                bird.position = Vector3.Lerp(cur, target, time);
                yield return Utils.Yielder.waitForEndOfFrame;
            }

            bird.position = target;

            isBirdMoving = false;

            //show start popup
            UISystem.ShowPopup<PopupPrestart>().LoadInfoLevel(GameSystem.Gameplay.gameSession.Level + 1);
        }
    }

    public Vector3 GetCurrentLookingPosition()
    {
        return GetLevelPosition(lookingLevel);
    }

    public void UpdateScoreGraphicAtLevel(int level)
    {
        Debug.Log("Update graphic level " + level);
        int globalLevel = level;
        var p = parts[0];
        int i = 0;
        while (level >= p.levelCount)
        {
            level -= p.levelCount;
            p = parts[++i];
        }

        var graphicPart = p.GetLevel(level);
        graphicPart.SetLevel(globalLevel);
    }

    public void SetLookingAt(int level)
    {
        lookingLevel = level;
    }
}
