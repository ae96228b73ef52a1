/*
 * Singleton that wires the sound stack at startup. It loads one SoundDictionary from
 * dictionaryPath and hands it, with the shared instance factory, to the effect and background
 * players. Static properties expose those two serialized components.
 */
using UnityEngine;

public class SoundSystem : SU_SingletonSystem<SoundSystem>
{
    public string dictionaryPath;
    private SoundDictionary soundDictionary;
    [SerializeField]
    private SoundInstanceFactory soundFactory;
    [SerializeField]
    private SoundEffect soundEffect;
    [SerializeField]
    private SoundBG soundBG;
    public static SoundEffect soundEffects
    {
        get
        {
            return SU_SingletonSystem<SoundSystem>.Instance.soundEffect;
        }
    }
    public static SoundBG soundBGs
    {
        get
        {
            return SU_SingletonSystem<SoundSystem>.Instance.soundBG;
        }
    }
    public override void StartSystem()
    {
        base.StartSystem();
        this.soundDictionary = SoundDictionary.LoadFromPath(this.dictionaryPath);
        // The factory is initialized before the players because SoundBG.Init takes an instance
        // from it at once.
        this.soundFactory.Init();        
        this.soundEffect.Init(this.soundDictionary, this.soundFactory);
        this.soundBG.Init(this.soundDictionary, this.soundFactory);
    }
}
