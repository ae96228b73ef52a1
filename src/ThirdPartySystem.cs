/*
 * Singleton that calls Init on each serialized third-party component at startup, in array order,
 * and finds those components by type.
 */
using UnityEngine;

public class ThirdPartySystem : SU_SingletonSystem<ThirdPartySystem>
{
    [SerializeField]
    private BaseThirdParty[] parties;

    public override void StartSystem()
    {
        base.StartSystem();
        foreach (var party in parties)
        {
            party.Init();
        }
        Debug.Log("Third Party Inited");
    }

    /// <summary>
    /// Matches the exact runtime type, so a subclass of T is not returned. The first match wins,
    /// and null means there is none.
    /// </summary>
    public static T Get<T>() where T : BaseThirdParty
    {
        foreach (var party in Instance.parties)
        {
            if (party.GetType().Equals(typeof(T)))
            {
                return party as T;
            }
        }
        return null;
    }
}
