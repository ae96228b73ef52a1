using UnityEngine;
using DG.Tweening;

/// <summary>
/// Camera behaviour that pins the camera to a fixed serialized position every update.
/// </summary>
public class HomeCameraBehaviour : CameraBehaviour
{
    [SerializeField]
    private Vector3 gameRectPos;
	
    /// <summary>
    /// Active the behavior.
    /// </summary>
    public override void ActiveBehaviour()
    {
        base.ActiveBehaviour();
    }

    /// <summary>
    /// Update the behaviour.
    /// </summary>
    public override void UpdateBehaviour()
    {
       // Set every update so nothing else can move the camera while this behaviour is active.
       camTransform.position = gameRectPos;
    }
}
