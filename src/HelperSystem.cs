/*
 * Singleton system that initializes its inspector-assigned HelperLog in StartSystem and exposes it
 * through the static Log property.
 */
using UnityEngine;

public class HelperSystem : SU_SingletonSystem<HelperSystem> {

    [SerializeField]
    HelperLog log;

    public override void StartSystem()
    {
        base.StartSystem();
        log.Init();
    }

    public static HelperLog Log
    {
        get
        {
            return HelperSystem.Instance.log;
        }
    }
}
