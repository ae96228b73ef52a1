/*
 * Singleton registry of visual effect dictionaries. Each BaseVisualDictionary adds itself in
 * Awake, and lookups return the first entry whose runtime type is exactly the requested one.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisualSystem : SU_SingletonSystem<VisualSystem>
{
    [SerializeField]
    private List<BaseVisualDictionary> visuals;

    public override void StartSystem()
    {
        base.StartSystem();
    }

    public static void RegisterVisualEffect(BaseVisualDictionary visualDict)
    {
        Instance._RegisterVisualEffect(visualDict);
    }
    private void _RegisterVisualEffect(BaseVisualDictionary visualDict)
    {
        // There is no duplicate check, so a dictionary that is also in the serialized list appears
        // twice, and lookups still return the first entry.
        this.visuals.Add(visualDict);
    }

    public static T GetVisualEffectDict<T>() where T : BaseVisualDictionary
    {
        return Instance._GetVisualEffectDict<T>();
    }

    private T _GetVisualEffectDict<T>() where T : BaseVisualDictionary
    {
        for (int i = 0; i < this.visuals.Count; i++)
        {
            // A subclass of T is not matched, and the result is null when no such dictionary is
            // registered.
            if (visuals[i].GetType().Equals(typeof(T)))
            {
                return visuals[i] as T;
            }
        }
        return null;
    }
}
