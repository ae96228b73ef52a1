using UnityEngine;

/// <summary>
/// A system prefab that SystemGenerator starts; progress reaches 1 when it is loaded.
/// </summary>
public interface ISystem
{
    void StartSystem();
    float progress { get; }
}
