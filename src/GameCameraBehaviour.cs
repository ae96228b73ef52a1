/*
 * Pins the camera to a fixed serialized position on every behaviour update.
 */
using UnityEngine;

public class GameCameraBehaviour : CameraBehaviour 
{
    [SerializeField] private Vector3 gameRectPos;

    public override void ActiveBehaviour()
    {
        base.ActiveBehaviour();
    }

    public override void UpdateBehaviour()
    {
        camTransform.position = gameRectPos;
    }
}
