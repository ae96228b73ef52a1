using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saved progress is stored as JSON in PlayerPrefs under one fixed key.
/// </summary>
public class LocalProfile : ProfileFactory<LocalUserProfile> {

    private List<GameLevelState> levels;

    string key = "__LOCAL__";

    public GameLevelState GetLevelInfo (int index)
    {
        // Returns null for any index outside the level list.
        if (index >= 0 && index < levels.Count)
            return levels[index];
        return null;
    }

    /// <summary>
    /// Without a save, a fresh profile is made. The level list is then padded with default states
    /// or trimmed to MAX_LEVEL, so indexes 0 to MAX_LEVEL-1 always exist. For example, a save with
    /// 300 levels gets 60 added.
    /// </summary>
    public override void InitProfile()
    {
        string JSON = PlayerPrefs.GetString (key, string.Empty);

        if (!string.IsNullOrEmpty (JSON)) {
            profile = ProfileFromJSON (JSON);
        } else {
            profile = new LocalUserProfile (0);
        }
        
        // Get levels from save
        levels = new List<GameLevelState>();

        // add from save
        levels.AddRange(profile.data.Levels);

        //lock or unlock level
        var setting = GameSystem.MAX_LEVEL;
        //if save data is less than setting
        if (levels.Count < setting)
        {
            //add more level
            for (int i = 0, _amount = setting - levels.Count; i < _amount; i++)
            {
                levels.Add(new GameLevelState());
            }
        }
        else if (levels.Count > setting)
        {
            //delete some level
            for (int i = 0, _amount = levels.Count - setting; i < _amount; i++)
            {
                levels.RemoveAt(levels.Count - 1);
            }
        }

        //first level
        if (levels[0].isLock)
        {
            // The first level is always playable.
            levels[0].state = 1;
        }

        for (int i = 0; i < levels.Count; i++)
        {
            // levelNumb is rewritten from the list position, so saved values do not matter.
            levels[i].levelNumb = i;
        }
        // The save data holds the same padded or trimmed list, so highestLevel sees only these levels.
        profile.data.SetLevel(levels.ToArray());
    }

    public void SetScore(int level, int score, int star)
    {
        var levelState = levels[level];

        // Only a higher score replaces the old one, and stars update only with it.
        if (score > levelState.score)
        {
            levelState.score = score;
            levelState.SetStar(star);
        }
    }

    public void UnlockNextLevel(int level)
    {
        // The last level has no next level to unlock.
        if (level + 1 >= levels.Count)
            return;
        var levelState = levels[level + 1];
        if (levelState.isLock)
        {
            levelState.Unlock();
        }
    }

    public override LocalUserProfile ProfileFromJSON(string JSON)
    {
        return JsonUtility.FromJson<LocalUserProfile>(JSON);
    }

    /// <summary>
    /// Get or set coins
    /// </summary>
    public int coins
    {
        get
        {
            return profile.coins;
        }
        set
        {
            profile.coins = value;
        }
    }

    /// <summary>
    /// Return is enough for purchase
    /// </summary>
    public bool isEnoughPurchase(int value)
    {
        return profile.coins >= value;
    }

    /// <summary>
    /// Get or set bombcount
    /// </summary>
    public int bombCount
    {
        get
        {
            return profile.bombCount;
        }
        set
        {
            profile.bombCount = value;
        }
    }

    /// <summary>
    /// The working level list is copied into the save data before serializing. PlayerPrefs.Save
    /// then writes it to storage.
    /// </summary>
    public override void SaveProfile()
    {
        //save levels
        profile.data.SetLevel(levels.ToArray());

        //save profile
        var JSON = JsonUtility.ToJson(profile);
        PlayerPrefs.SetString(key, JSON);
        PlayerPrefs.Save();
    }
}

[System.Serializable]
public class LocalUserProfile : UserProfile
{
    public string name;
    public int coins;
    public int bombCount;
    public GameSaveData data;

    public LocalUserProfile(int level)
    {
        data = new GameSaveData(level);
    }
}
