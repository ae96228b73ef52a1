/*
 * Maps a screen point to the world through the attached camera and takes one collider within
 * circleArea on castingLayer; the result succeeds only if it has a RayhitUnit. isOverUI tests
 * touch 0 and the mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public struct RaycastResult
{
	private bool m_success;
	private RayhitUnit m_unit;

	public RaycastResult(RayhitUnit unit)
	{
		if(unit == null)
		{
			m_success = false;
			m_unit = null;
		}
		else
		{
			m_unit = unit;
			m_success = true;
		}
	}

	public bool success
	{
		get
		{
			return m_success;
		}
	}

	public RayhitUnit unit
	{
		get
		{
			return m_unit;
		}
	}
}

public class CameraRaycaster : MonoBehaviour
{
	Camera cam;
	public Camera Cam
	{
		get
		{
			return cam;
		}
	}

	public float circleArea;
	public LayerMask castingLayer;

	void Awake()
	{
		cam = GetComponent<Camera>();
	}

	public bool isOverUI()
	{
		return EventSystem.current.IsPointerOverGameObject(0) || EventSystem.current.IsPointerOverGameObject();
	}

	public RaycastResult Raycast(Vector3 pointerInput)
	{
		RayhitUnit unit;

		Vector2 pos = ConvertFromScreenToWorld(pointerInput);
		// Only the collider OverlapCircle returns is checked, so a hit without RayhitUnit is a
		// miss even if another overlapping collider has one.
		var hit = Physics2D.OverlapCircle(pos, circleArea, castingLayer);
		if(hit != null)
		{
			unit = hit.GetComponent<RayhitUnit>();
		}
		else
		{
			unit = null;
		}

		return new RaycastResult(unit);
	}

	public Vector3 ConvertFromScreenToWorld(Vector3 input)
	{
		return cam.ScreenToWorldPoint(input);
	}
}
