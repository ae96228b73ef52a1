/*
 * Singleton system that creates and initializes a LocalProfile at startup and exposes it through a
 * static property.
 */
using UnityEngine;

public class ProfileSystem : SU_SingletonSystem<ProfileSystem> {
    private LocalProfile local;

    public override void StartSystem()
    {
        base.StartSystem();
        local = new LocalProfile();
        local.InitProfile();
    }
    /// <summary>
    /// Returns null until StartSystem has run.
    /// </summary>
    public static LocalProfile localProfile
    {
        get
        {
            return SU_SingletonSystem<ProfileSystem>.Instance.local;
        }
    }
}
