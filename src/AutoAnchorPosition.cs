/*
 * Moves the object to the edge or corner of the main orthographic camera's view picked by the two
 * anchors, at z 0; other anchor values keep the camera's centre on that axis.
 */
using UnityEngine;

public class AutoAnchorPosition : MonoBehaviour
{
	public VerticalAnchor verAnchor;
	public HorizontalAnchor hozAnchor;
	
	void Start()
	{
		Camera cam = Camera.main;
		float camWidth = cam.orthographicSize * cam.aspect;
		float camHeight = cam.orthographicSize;
		
		Vector3 pos = cam.transform.position;
		
		switch(verAnchor)
		{
		case VerticalAnchor.Bot:
			pos.y -= camHeight;
			break;
		case VerticalAnchor.Top:
			pos.y += camHeight;
			break;
		}
		
		switch(hozAnchor)
		{
		case HorizontalAnchor.Left:
			pos.x -= camWidth;
			break;
		case HorizontalAnchor.Right:
			pos.x += camWidth;
			break;
		}
		
		pos.z = 0;

		transform.position = pos;
	}
}
