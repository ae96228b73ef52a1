/*
 * Base for integrations that ThirdPartySystem initializes by calling Init on each serialized
 * instance at startup.
 */
using UnityEngine;

public abstract class BaseThirdParty : MonoBehaviour
{
    public abstract void Init();
}
