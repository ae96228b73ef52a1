/*
 * Hub for a level. It holds the session, inventory, behaviour dictionary and the grid manager,
 * which registers itself here. It also keeps a registry of components keyed by type, which other
 * code reads through Get<T>. Init must run before RegisterObject or Get, since both use the
 * dictionary it creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gameplay : MonoBehaviour {

    [SerializeField]
    private string levelResouresPath;

    private BubbleGridManager gridManager;

    [SerializeField]
    private BehaviourDictionary behaviourDicts;

    private GameSession session;
    private GameInventory inventory;

    private Dictionary<System.Type, MonoBehaviour> dicts;

    public BubbleGridManager GridManager {
        get {
            return gridManager;
        }
    }

    public IBehaviourDictionary BehaviourDictionary {
        get {
            return behaviourDicts;
        }
    }

    public GameSession gameSession {
        get {
            return session;
        }
    }

    public GameInventory gameInventory {
        get {
            return inventory;
        }
    }

    public void Init() {
        behaviourDicts.Init();
        session = new GameSession();
        inventory = new GameInventory();
        dicts = new Dictionary<System.Type, MonoBehaviour>();
    }

    public void RegisterGridManager(BubbleGridManager manager) {
        gridManager = manager;
    }

    public void LoadLevel(int level) {
        TextAsset txasset;
        // The file name is the level number plus one, so level 0 loads "<path>/1".
        string path = string.Format("{0}/{1}", levelResouresPath, (level + 1).ToString());
        
        txasset = Resources.Load<TextAsset>(path);
        LevelJSON lvlJSON = JsonUtility.FromJson<LevelJSON>(txasset.text);
        session.StartSession(lvlJSON, level);
        gridManager.PopulateGrid(lvlJSON);
        txasset = null;
        Resources.UnloadUnusedAssets();
    }

    public void StartGame() {
        gridManager.StartGame();
    }

    public void RegisterObject(MonoBehaviour obj) {
        // Dictionary.Add throws if the same type is registered twice.
        dicts.Add(obj.GetType(), obj);
    }

    public T Get<T>() where T : MonoBehaviour {
        // Looks up by exact type and throws KeyNotFoundException when nothing is registered for T.
        return (T)dicts[typeof(T)];
    }

}
