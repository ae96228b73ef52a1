/*
 * Maps integer bubble type ids to shared behaviour instances and looks up per-id graphics from an
 * Inspector-filled array. Init must run before GetBehaviour, because the behaviour fields stay
 * null until then. Every bubble of the matching ids reuses one instance of each behaviour.
 * GetSwipeId folds ducks and ids 25–30 into their base color 1–6, while IsBaseBehaviour accepts
 * only 1–6. An Editor context menu copies the red entry's animation names to every entry.
 */
using UnityEngine;

public class BehaviourDictionary : MonoBehaviour, IBehaviourDictionary 
{
    #region Constants
    /// <summary>
    /// These are type ids, and each switch below matches on them. Ids 25–30 appear only as color
    /// constants plus 24.
    /// </summary>
    public const int TYPE_NONE = 0;
    public const int TYPE_RED = 1;
    public const int TYPE_GREEN = 2;
    public const int TYPE_BLUE = 3;
    public const int TYPE_MAGNETA = 4;
    public const int TYPE_CYAN = 5;
    public const int TYPE_YELLOW = 6;
    public const int TYPE_RED_DUCK = 7;
    public const int TYPE_GREEN_DUCK = 8;
    public const int TYPE_BLUE_DUCK = 9;
    public const int TYPE_MAGNETA_DUCK = 10;
    public const int TYPE_CYAN_DUCK = 11;
    public const int TYPE_YELLOW_DUCK = 12;
    public const int TYPE_AIR = 13;
    public const int TYPE_SPONGE = 14;
    public const int TYPE_VENT = 15;
    public const int TYPE_SOAP = 16;
    public const int TYPE_FOAM = 17;
    public const int TYPE_MAGIC = 18;
    public const int TYPE_MOLD = 19;
    public const int TYPE_RAINBOW = 20;
    public const int TYPE_RAINBOW_BOOST = 21;
    public const int TYPE_MINE = 22;
    public const int TYPE_BOLT = 23;
    public const int TYPE_COBWEB = 24;
    #endregion

    /// <summary>
    /// Inspector-filled id/graphics pairs, searched linearly. Order matters only when ids repeat,
    /// since the first match wins.
    /// </summary>
    [SerializeField] private BehaviourInfos[] infos;

    #region Behaviours
    private BaseBehaviour colorBubbleBehaviour;
    private BaseBehaviour colorDuckBehaviour;
    private BaseBehaviour airBubbleBehaviour;
    private BaseBehaviour spongeBubbleBehaviour;
    private BaseBehaviour foamBubbleBehaviour;
    private BaseBehaviour rainbowBubbleBehaviour;
    private BaseBehaviour ventBubbleBehaviour;
    private BaseBehaviour cobWebBubbleBehaviour;
    private BaseBehaviour magicBubbleBehaviour;
    private BaseBehaviour moldBubbleBehaviour;
    private BaseBehaviour soapBubbleBehaviour;
    private BaseBehaviour boltBubbleBehaviour;
    private BaseBehaviour bombBubbleBehaviour;
    #endregion

    #region Functions
    /// <summary>
    /// Creates one instance of each behaviour. Calling it again replaces them, so references handed
    /// out earlier keep pointing at the old objects.
    /// </summary>
    public void Init() 
    {
        colorBubbleBehaviour = new ColorBubbleBehaviour();
        colorDuckBehaviour = new ColorDuckBehaviour();
        airBubbleBehaviour = new AirBubbleBehaviour();
        spongeBubbleBehaviour = new SpongeBubbleBehaviour();
        foamBubbleBehaviour = new FoamBubbleBehaviour();
        rainbowBubbleBehaviour = new RainbowBubbleBehaviour();
        ventBubbleBehaviour = new VentBubbleBehaviour();
        cobWebBubbleBehaviour = new CobwebBubbleBehaviour();
        magicBubbleBehaviour = new MagicBubbleBehaviour();
        moldBubbleBehaviour = new MoldBubbleBehaviour();
        soapBubbleBehaviour = new SoapBubbleBehaviour();
        boltBubbleBehaviour = new BoltBubbleBehaviour();
        bombBubbleBehaviour = new BombBubbleBehaviour();
    }

    /// <summary>
    /// Unknown ids fall through to the color behaviour instead of null; this includes TYPE_NONE (0)
    /// and anything above 30. For example, 14 returns the sponge behaviour, while 0 and 99 both
    /// return the color behaviour.
    /// </summary>
    public BaseBehaviour GetBehaviour(int type) 
    {
        switch (type) 
        {
            case TYPE_RED:
            case TYPE_GREEN:
            case TYPE_BLUE:
            case TYPE_MAGNETA:
            case TYPE_CYAN:
            case TYPE_YELLOW:
            // Ids 25–30 share the color behaviour with 1–6.
            case (TYPE_RED + 24):
            case (TYPE_GREEN + 24):
            case (TYPE_BLUE + 24):
            case (TYPE_MAGNETA + 24):
            case (TYPE_CYAN + 24):
            case (TYPE_YELLOW + 24):
                return colorBubbleBehaviour;
            case TYPE_RED_DUCK:
            case TYPE_GREEN_DUCK:
            case TYPE_BLUE_DUCK:
            case TYPE_MAGNETA_DUCK:
            case TYPE_CYAN_DUCK:
            case TYPE_YELLOW_DUCK:
                return colorDuckBehaviour;
            case TYPE_AIR:
                return airBubbleBehaviour;
            case TYPE_SPONGE:
                return spongeBubbleBehaviour;
            case TYPE_VENT:
                return ventBubbleBehaviour;
            case TYPE_SOAP:
                return soapBubbleBehaviour;
            case TYPE_FOAM:
                return foamBubbleBehaviour;
            case TYPE_MAGIC:
                return magicBubbleBehaviour;
            case TYPE_MOLD:
                return moldBubbleBehaviour;
            case TYPE_RAINBOW:
            case TYPE_RAINBOW_BOOST:
                return rainbowBubbleBehaviour;
            // The mine id is served by the class named BombBubbleBehaviour.
            case TYPE_MINE:
                return bombBubbleBehaviour;
            case TYPE_BOLT:
                return boltBubbleBehaviour;
            case TYPE_COBWEB:
                return cobWebBubbleBehaviour;
        }
        return colorBubbleBehaviour;
    }

    /// <summary>
    /// Returns the base color for a color, duck or plus-24 id. For example, 10 (magenta duck) gives
    /// 4 and 29 (5 + 24) gives 5. Any other id gives -1.
    /// </summary>
    public int GetSwipeId(int typeId) {
        switch (typeId) {
            case TYPE_RED:
            case TYPE_GREEN:
            case TYPE_BLUE:
            case TYPE_MAGNETA:
            case TYPE_CYAN:
            case TYPE_YELLOW:
                return typeId;
            case TYPE_RED_DUCK:
            case (TYPE_RED + 24):
                return TYPE_RED;
            case TYPE_GREEN_DUCK:
            case (TYPE_GREEN + 24):
                return TYPE_GREEN;
            case TYPE_BLUE_DUCK:
            case (TYPE_BLUE + 24):
                return TYPE_BLUE;
            case TYPE_MAGNETA_DUCK:
            case (TYPE_MAGNETA + 24):
                return TYPE_MAGNETA;
            case TYPE_CYAN_DUCK:
            case (TYPE_CYAN + 24):
                return TYPE_CYAN;
            case TYPE_YELLOW_DUCK:
            case (TYPE_YELLOW + 24):
                return TYPE_YELLOW;
        }
        return -1;
    }

    /// <summary>
    /// Returns null when no entry carries the id. With duplicate ids, the earliest array entry is
    /// returned.
    /// </summary>
    private BehaviourInfos GetBehaviourInfoById(int id) {
        for (int i = 0; i < infos.Length; i++) 
        {
            if (id == infos[i].id) 
            {
                return infos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no entry has this id, so callers must check before reading animSet or
    /// idleSprite.
    /// </summary>
    public BubbleGraphic GetGraphic(int id) 
    {
        BehaviourInfos info = GetBehaviourInfoById(id);
        if (info == null)
            return null;

        return info.graphics;
    }

    /// <summary>
    /// Only 1–6 count. Ducks and ids 25–30 return false even though GetSwipeId maps them onto these
    /// colors.
    /// </summary>
    public bool IsBaseBehaviour(int typeId) 
    {
        switch (typeId) {
            case TYPE_RED:
            case TYPE_GREEN:
            case TYPE_BLUE:
            case TYPE_MAGNETA:
            case TYPE_CYAN:
            case TYPE_YELLOW:
                return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Editor helper run from the component's context menu. It copies the red entry's four
    /// animation names into every entry, red included. It needs an entry with id TYPE_RED, since
    /// GetGraphic returns null otherwise.
    /// </summary>
    [ContextMenu("Update All")]
    private void UpdateAll() 
    {
        BubbleAnimSet animSet = GetGraphic(TYPE_RED).animSet;
        foreach (BehaviourInfos info in infos) 
        {
            info.graphics.animSet.idle = animSet.idle;
            info.graphics.animSet.sweep = animSet.sweep;
            info.graphics.animSet.transformIn = animSet.transformIn;
            info.graphics.animSet.transformOut = animSet.transformOut;
        }
    }

    /// <summary>
    /// Serializable so Unity shows the array in the Inspector. The name field is not read by any
    /// lookup here.
    /// </summary>
    [System.Serializable]
    private class BehaviourInfos 
    {
        public string name;
        public int id;
        public BubbleGraphic graphics;
    }
}

/// <summary>
/// Holds a sprite plus the animation names for one bubble type, as stored per entry in
/// BehaviourDictionary.
/// </summary>
[System.Serializable]
public class BubbleGraphic 
{
    public Sprite idleSprite;
    public BubbleAnimSet animSet;
}

/// <summary>
/// Animation state names stored as strings. UpdateAll overwrites all four from the red entry.
/// </summary>
[System.Serializable]
public class BubbleAnimSet 
{
    public string idle;
    public string sweep;
    public string transformIn;
    public string transformOut;
}
