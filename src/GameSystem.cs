/*
 * Scene-persistent singleton giving static access to the world manager and gameplay. The world
 * manager is set when it registers itself, while gameplay comes from the inspector and is
 * initialized in StartSystem.
 */
using UnityEngine;

public class GameSystem : SU_SingletonSystem<GameSystem>
{
    public static int MAX_LEVEL = 360;

    WorldManager m_worldManager;
    public static WorldManager WorldManager
    {
        get
        {
            return Instance.m_worldManager;
        }
    }

    [SerializeField]
    Gameplay gameplay;
    public static Gameplay Gameplay
    {
        get
        {
            return Instance.gameplay;
        }
    }

    public override void StartSystem()
    {
        base.StartSystem();

        gameplay.Init();
    }

    public static void RegisterWorldManager(WorldManager manager)
    {
        GameSystem.Instance.m_worldManager = manager;
    }
}
