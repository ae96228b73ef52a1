using UnityEngine;

/// <summary>
/// Something the camera raycast can press, such as a level icon on the map.
/// </summary>
public interface RayhitUnit
{
    bool isHitable { get; }
    void OnPointerDown();
    void OnPointerUp();
    void OnPointerClick();
    void OnPointerExit();
}
