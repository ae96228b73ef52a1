/*
 * Pooled level buttons for the world map. LevelFactory is a pool of LevelInstance objects. Each
 * instance takes its saved GameLevelState from the local profile in SetLevel, shows the level
 * number as up to four digit sprites centered on its origin, and picks a lock, normal or passed
 * icon and a star sprite from the state. Pointer callbacks, driven by a camera raycaster through
 * RayhitUnit, shrink the button while it is pressed. For unlocked levels they open the prestart
 * popup, move the bird marker and play a click sound. LevelInstanceConst holds the sprite keys and
 * the digit spacing.
 */
using UnityEngine;

public class LevelInstanceConst
{
    /// <summary>
    /// Horizontal distance in local units between neighboring digit sprites; UpdateLevelNumber
    /// places digits at multiples of half of it.
    /// </summary>
    public static float m_minNumbDist = 0.204f;
    public readonly static string numb_0 = "numb_0";
    public readonly static string numb_1 = "numb_1";
    public readonly static string numb_2 = "numb_2";
    public readonly static string numb_3 = "numb_3";
    public readonly static string numb_4 = "numb_4";
    public readonly static string numb_5 = "numb_5";
    public readonly static string numb_6 = "numb_6";
    public readonly static string numb_7 = "numb_7";
    public readonly static string numb_8 = "numb_8";
    public readonly static string numb_9 = "numb_9";

    public readonly static string icon_duck_lock = "icon_lock";
    public readonly static string icon_duck_not_pass = "icon_normal";
    public readonly static string icon_duck_pass = "icon_passed";

    public readonly static string star_0 = "star_0";
    public readonly static string star_1 = "star_1";
    public readonly static string star_2 = "star_2";
    public readonly static string star_3 = "star_3";

    public readonly static string sound = "btn_click";
}

public class LevelFactory : Factory<LevelInstance>
{

}

public class LevelInstance : FactoryInstance, RayhitUnit
{
    [SerializeField]
    SpriteRenderer icon;

    [SerializeField]
    SpriteRenderer star;

    /// <summary>
    /// this is the array to display level number
    /// Sprites of Level Number
    /// </summary>
    [SerializeField]
    SpriteRenderer[] levels;

    /// <summary>
    /// Scale captured in SetParent and used as the full size for the press animation; it stays
    /// Vector3.zero until SetParent runs.
    /// </summary>
    Vector3 originScale;

    GameLevelState levelState;

    public void SetPosition(Vector3 position)
    {
        // Activates the object as well, so a pooled instance becomes visible once it is placed.
        gameObject.SetActive(true);
        transform.position = position;
    }

    public void SetParent(Transform parent, Vector3 scale)
    {
        transform.SetParent(parent);
        transform.localScale = scale;
        originScale = scale;
    }

    public void OnPointerClick()
    {
        if (!levelState.isLock)
        {
            // Level numbers here are zero-based indices into the profile's level list.
            UISystem.ShowPopup<PopupPrestart>().LoadInfoLevel(levelState.levelNumb);
            // Moves the bird marker to this level and makes it the looking level, unless the bird
            // is currently animating.
            GameSystem.WorldManager.ClickAt(levelState.levelNumb);
            SoundSystem.soundEffects.PlaySoundEffect(LevelInstanceConst.sound, 1f);
        }
    }

    public void OnPointerDown()
    {
        if (!levelState.isLock)
        {
            ScaleDown();
        }
    }

    public void OnPointerUp()
    {
        ScaleUp();
    }

    public void OnPointerExit()
    {
        ScaleUp();
    }

    /// <summary>
    /// Locked levels report false, so the world camera treats a press on them as the start of a map
    /// drag instead of a button press.
    /// </summary>
    public bool isHitable
    {
        get
        {
            return !levelState.isLock;
        }
    }

    void ScaleDown()
    {
        // Shrinks to 80% of the recorded scale, e.g. an origin of (1,1,1) becomes (0.8,0.8,0.8),
        // until pointer up or exit restores it.
        transform.localScale = originScale * 0.8f;
    }

    void ScaleUp()
    {
        transform.localScale = originScale;
    }

    public void SetLevel(int level)
    {
        // GetLevelInfo returns null for any index outside the profile's level list.
        levelState = ProfileSystem.localProfile.GetLevelInfo(level);
        if (levelState == null)
        {
            Debug.Log("This level is null?");
            // Falls back to level 0's state for locking and clicks, without updating the number or
            // icon sprites.
            levelState = ProfileSystem.localProfile.GetLevelInfo(0);
        }
        else
        {
            //set number of level
            UpdateLevelNumber(level);

            //set icon
            var spriteMapper = ResourceSystem.spriteMapper;
            // States: 0 is locked, 1 is unlocked but not passed, and 2 to 5 are passed with zero
            // to three stars; any other value leaves both sprites unchanged.
            switch (levelState.state)
            {
                case 0:
                    icon.sprite = spriteMapper.GetSprite(LevelInstanceConst.icon_duck_lock);
                    star.sprite = null;
                    break;
                case 1:
                    icon.sprite = spriteMapper.GetSprite(LevelInstanceConst.icon_duck_not_pass);
                    star.sprite = null;
                    break;
                case 2:
                    icon.sprite = spriteMapper.GetSprite(LevelInstanceConst.icon_duck_pass);
                    star.sprite = spriteMapper.GetSprite(LevelInstanceConst.star_0);
                    break;
                case 3:
                    icon.sprite = spriteMapper.GetSprite(LevelInstanceConst.icon_duck_pass);
                    star.sprite = spriteMapper.GetSprite(LevelInstanceConst.star_1);
                    break;
                case 4:
                    icon.sprite = spriteMapper.GetSprite(LevelInstanceConst.icon_duck_pass);
                    star.sprite = spriteMapper.GetSprite(LevelInstanceConst.star_2);
                    break;
                case 5:
                    icon.sprite = spriteMapper.GetSprite(LevelInstanceConst.icon_duck_pass);
                    star.sprite = spriteMapper.GetSprite(LevelInstanceConst.star_3);
                    break;
            }
        }
    }

    void UpdateLevelNumber(int numb)
    {
        // Converts the zero-based index into the one-based number shown to the player, so level 0
        // shows as 1.
        numb++;

        //hide all
        foreach (var level in levels)
        {
            // Every digit is hidden first, so a pooled instance that previously showed more digits
            // leaves none behind; a number of 10000 or more stays fully hidden.
            level.gameObject.SetActive(false);
        }

        var spriteMapper = ResourceSystem.spriteMapper;
        if (numb > 0 && numb < 10)
        {
            //1 digit
            int _0 = numb;

            levels[0].gameObject.SetActive(true);
            levels[0].transform.localPosition = Vector3.zero;

            levels[0].sprite = spriteMapper.GetSprite(intToNumb(_0));
        }
        else if (numb < 100)
        {
            //2 digits
            int _0 = numb / 10;
            // Splits into tens and units, e.g. 42 gives 4 and 2, drawn at minus and plus half the
            // digit spacing (±0.102).
            int _1 = numb - 10 * _0;


            levels[0].gameObject.SetActive(true);
            levels[1].gameObject.SetActive(true);

            levels[0].transform.localPosition = new Vector3(-LevelInstanceConst.m_minNumbDist / 2, 0, 0);
            levels[1].transform.localPosition = new Vector3(LevelInstanceConst.m_minNumbDist / 2, 0, 0);

            levels[0].sprite = spriteMapper.GetSprite(intToNumb(_0));
            levels[1].sprite = spriteMapper.GetSprite(intToNumb(_1));
        }
        else if (numb < 1000)
        {
            //3 digits
            int _0 = numb / 100;
            // Hundreds, tens and units, e.g. for 123: 123/100 = 1, (123-100)/10 = 2 and 123-100-20
            // = 3, placed at -0.204, 0 and 0.204.
            int _1 = (numb - 100 * _0) / 10;
            int _2 = numb - (100 * _0) - (10 * _1);

            levels[0].gameObject.SetActive(true);
            levels[1].gameObject.SetActive(true);
            levels[2].gameObject.SetActive(true);

            levels[0].transform.localPosition = new Vector3(-LevelInstanceConst.m_minNumbDist, 0, 0);
            levels[1].transform.localPosition = new Vector3(0, 0, 0);
            levels[2].transform.localPosition = new Vector3(LevelInstanceConst.m_minNumbDist, 0, 0);

            levels[0].sprite = spriteMapper.GetSprite(intToNumb(_0));
            levels[1].sprite = spriteMapper.GetSprite(intToNumb(_1));
            levels[2].sprite = spriteMapper.GetSprite(intToNumb(_2));
        }
        else if (numb < 10000)
        {
            //4 digits
            int _0 = numb / 1000;
            // Same decomposition for thousands, e.g. 1234 gives 1, 2, 3 and 4, placed at ±1.5 and
            // ±0.5 times the spacing so the group stays centered.
            int _1 = (numb - 1000 * _0) / 100;
            int _2 = (numb - 1000 * _0 - 100 * _1) / 10;
            int _3 = numb - (1000 * _0) - (100 * _1) - (10 * _2);

            levels[0].gameObject.SetActive(true);
            levels[1].gameObject.SetActive(true);
            levels[2].gameObject.SetActive(true);
            levels[3].gameObject.SetActive(true);

            levels[0].transform.localPosition = new Vector3(-LevelInstanceConst.m_minNumbDist * 1.5f, 0, 0);
            levels[1].transform.localPosition = new Vector3(-LevelInstanceConst.m_minNumbDist * 0.5f, 0, 0);
            levels[2].transform.localPosition = new Vector3(LevelInstanceConst.m_minNumbDist * 0.5f, 0, 0);
            levels[3].transform.localPosition = new Vector3(LevelInstanceConst.m_minNumbDist * 1.5f, 0, 0);

            levels[0].sprite = spriteMapper.GetSprite(intToNumb(_0));
            levels[1].sprite = spriteMapper.GetSprite(intToNumb(_1));
            levels[2].sprite = spriteMapper.GetSprite(intToNumb(_2));
            levels[3].sprite = spriteMapper.GetSprite(intToNumb(_3));
        }
    }

    /// <summary>
    /// Maps a single digit to its sprite key; values outside 0 to 9 fall to the default branch and
    /// get numb_0.
    /// </summary>
    string intToNumb(int i)
    {
        try
        {
            switch (i)
            {
                case 0:
                default:
                    return LevelInstanceConst.numb_0;
                case 1:
                    return LevelInstanceConst.numb_1;
                case 2:
                    return LevelInstanceConst.numb_2;
                case 3:
                    return LevelInstanceConst.numb_3;
                case 4:
                    return LevelInstanceConst.numb_4;
                case 5:
                    return LevelInstanceConst.numb_5;
                case 6:
                    return LevelInstanceConst.numb_6;
                case 7:
                    return LevelInstanceConst.numb_7;
                case 8:
                    return LevelInstanceConst.numb_8;
                case 9:
                    return LevelInstanceConst.numb_9;

            }
        }
        catch (System.Exception)
        {
            Debug.Log("Exception with i = " + i);
            return LevelInstanceConst.numb_0;
        }
    }
}
