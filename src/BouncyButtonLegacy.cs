/*
 * Press plays pressed; release cross-fades to offPressed, queues idle and restarts the timer;
 * while released, idle replays every spawnInterval seconds on the legacy Animation component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BouncyButtonLegacy : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	[SerializeField] float spawnInterval;
	float currentInterval;
	
	[SerializeField]
	Animation anim;
	
	[SerializeField] string idle, pressed, offPressed;
	
	bool isPressed;
	
	public void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData)
	{
		isPressed = true;
		anim.Play(pressed);
	}
	
	public void OnPointerUp (UnityEngine.EventSystems.PointerEventData eventData)
	{
		isPressed = false;
		anim.CrossFade(offPressed);
		// Queued, so idle starts once the offPressed clip finishes.
		anim.CrossFadeQueued(idle);
		currentInterval = 0;
	}
	
	void OnEnable()
	{
		currentInterval = 0;
	}
	
	void Update()
	{
		if(!isPressed)
		{
			currentInterval += Time.deltaTime;
			if(currentInterval > spawnInterval)
			{
				currentInterval = 0;
				anim.Play(idle);
			}
		}
	}
}
