/*
 * World map camera. Each update checks pointer down, pointer up and drag in that order, then eases
 * the camera toward a target position. A press on a hitable RayhitUnit records it as the pressed
 * unit, and any other press outside the UI starts a vertical drag clamped to the map boundary.
 * Activation snaps the camera to the world manager's looking level.
 */
using UnityEngine;

public class WorldCameraBehaviour : CameraBehaviour {

    RayhitUnit unit;

    bool isDragging;
    Vector3 tempPosition;

    public float lerpValue;

    Vector3 targetPosition;

    public float uiworldRatio;

	[SerializeField]
	Vector3 offset;

    public override void Init(CameraRaycaster raycaster)
    {
        base.Init(raycaster);
        targetPosition = camTransform.position;
    }

    public override void ActiveBehaviour()
    {
        base.ActiveBehaviour();
        
        var profileData = ProfileSystem.localProfile.Profile;

        targetPosition = GameSystem.WorldManager.GetCurrentLookingPosition();
        // Only the height follows the level; x and z are fixed by the serialized offset.
        targetPosition.x = offset.x;
		targetPosition.z = offset.z;
        targetPosition = GameSystem.WorldManager.worldmapBoundary.ClampCameraPosition(targetPosition, raycaster.Cam.orthographicSize);
        camTransform.position = targetPosition;
    }

    public override void UpdateBehaviour()
    {
        CheckPointerDown();
        CheckPointerUp();
        CheckPointerDrag();
        UpdateCamera();
    }

    void CheckPointerDown()
    {
        if (Input.GetMouseButtonDown(0) && !raycaster.isOverUI())
        {
            var result = raycaster.Raycast(Input.mousePosition);
            if (result.success && result.unit.isHitable)
            {
                unit = result.unit;
                result.unit.OnPointerDown();
            }
            else
            {
                isDragging = true;
                tempPosition = Input.mousePosition;
            }
        }
    }

    void CheckPointerUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (isDragging)
            {
                isDragging = false;
            }
            else
            {
                if (!raycaster.isOverUI())
                {
                    var result = raycaster.Raycast(Input.mousePosition);

                    if (result.success)
                    {
                        // A release over the same unit that was pressed counts as a click.
                        // Releasing over another unit sends exit to the pressed one, and in either
                        // case the unit under the release gets pointer up.
                        if (result.unit.Equals(unit))
                        {
                            unit.OnPointerClick();
                        }
                        else if (unit != null)
                        {
                            unit.OnPointerExit();
                        }

                        result.unit.OnPointerUp();
                    }
                    else if(unit != null)
                    {
                        unit.OnPointerExit();
                    }
                }
                unit = null;
            }
        }
    }

    void CheckPointerDrag()
    {
        if (Input.GetMouseButton(0) && isDragging)
        {
            Vector3 mousePosition = Input.mousePosition;

            Vector3 deltaMove = mousePosition - tempPosition;
            deltaMove.x = 0;
            deltaMove.z = 0;

            // E.g. a 10-pixel upward drag with uiworldRatio 0.01 lowers the target y by 10 × 0.01
            // × 2 = 0.2.
            targetPosition -= deltaMove * uiworldRatio * 2;
            targetPosition = GameSystem.WorldManager.worldmapBoundary.ClampCameraPosition(targetPosition, raycaster.Cam.orthographicSize);
            tempPosition = mousePosition;
        }
    }

    void UpdateCamera()
    {
        // Covers a fixed fraction of the remaining distance each frame, e.g. a lerpValue of 0.1
        // closes 10% per frame, so the speed depends on frame rate.
        camTransform.position = Vector3.Lerp(camTransform.position, targetPosition, lerpValue);
    }
}
