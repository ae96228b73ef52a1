/*
 * Scales a sprite so its width matches the main orthographic camera's view width, keeping its
 * aspect ratio, then places it so the anchored sprite edge sits half a view away from original.
 */
using UnityEngine;

public class AutoScaleBackground : MonoBehaviour
{
	public VerticalAnchor vAnchor;
	public HorizontalAnchor hAnchor;
	
	public Vector3 original;
	
	void Start()
	{
		Camera cam = Camera.main;
		float camWidth = cam.orthographicSize * cam.aspect * 2;
		
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		
		float xSpriteWidth = sr.bounds.size.x;
		
		Vector3 scale = transform.localScale;
		// One factor for both axes; e.g. a 10-unit view over a 5-unit sprite doubles both.
		scale.x *= camWidth/xSpriteWidth;
		scale.y *= camWidth/xSpriteWidth;
		transform.localScale = scale;
		
		
		// Read after scaling so the sizes include the new scale.
		float sizeY = sr.bounds.size.y;
		float sizeX = sr.bounds.size.x;

		Vector3 newPos = original;

		float cameraYPos = cam.orthographicSize;
		switch(vAnchor)
		{
		case VerticalAnchor.Bot:
			newPos.y += sizeY/2 - cameraYPos;
			break;
		case VerticalAnchor.Top:
			newPos.y -= sizeY/2 - cameraYPos;
			break;
		}

		float cameraXPos = cameraYPos * cam.aspect;
		switch(hAnchor)
		{
		case HorizontalAnchor.Left:
			newPos.x += sizeX/2 - cameraXPos;
			break;
		case HorizontalAnchor.Right:
			newPos.x -= sizeX/2 - cameraXPos;
			break;
		}

		transform.position = newPos;
	}
}
