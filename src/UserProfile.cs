/*
 * Marked serializable but declares no fields, so it carries no data.
 */
using UnityEngine;

[System.Serializable]
public class UserProfile
{
}
