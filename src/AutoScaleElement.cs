/*
 * Multiplies scale by the view width in units times 100 over BASE_WIDTH; a 4.8-unit view with 480
 * leaves it unchanged.
 */
using UnityEngine;

public class AutoScaleElement : MonoBehaviour
{
	public float BASE_WIDTH = 480f;
	void Start()
	{
		Camera cam = Camera.main;
		float camWidth = cam.orthographicSize * cam.aspect * 2;
		
		Vector3 scale = transform.localScale;
		scale.x *= camWidth * 100/BASE_WIDTH;
		scale.y *= camWidth * 100/BASE_WIDTH;
		transform.localScale = scale;
	}
}
