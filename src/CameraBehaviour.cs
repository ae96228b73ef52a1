/*
 * Base camera mode: Init keeps the raycaster and its camera transform for subclasses, activation
 * flips the component's enabled flag, and UpdateBehaviour is an empty hook.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{
	protected CameraRaycaster raycaster;

	protected Transform camTransform;

	public virtual void Init(CameraRaycaster raycaster)
	{
		this.raycaster = raycaster;
		camTransform = raycaster.Cam.transform;
	}

	public virtual void ActiveBehaviour()
	{
		enabled = true;
	}

	public virtual void DeactiveBehaviour()
	{
		enabled = false;
	}

	public virtual void UpdateBehaviour()
	{

	}
}
