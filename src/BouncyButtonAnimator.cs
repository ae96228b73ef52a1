/*
 * While layer 0 is in the idle state, replays it from the start every spawnInterval seconds; the
 * timer pauses in other states and resets on enable.
 */
using UnityEngine;

public class BouncyButtonAnimator : MonoBehaviour 
{
	[SerializeField] float spawnInterval;
	float currentInterval;
	
	[SerializeField]
	Animator animator;
	
	[SerializeField] string idle, idle2, trigger;
	
	void OnEnable()
	{
		currentInterval = 0;
	}
	
	void Update()
	{
		if(animator.GetCurrentAnimatorStateInfo(0).IsName(idle))
		{
			currentInterval += Time.deltaTime;
			if(currentInterval > spawnInterval)
			{
				animator.Play(idle, 0, 0f);
				currentInterval = 0;
			}
		}
	}
}
