/*
 * On Spawn, plays the particle system with its children and deactivates the GameObject after
 * animTime seconds.
 */
using UnityEngine;
using System.Collections;

public class BirdUnlockVisualEffect : VisualEffect
{
	[SerializeField] float animTime;
	[SerializeField] ParticleSystem particle;

	public override void Spawn(Vector3 position)
	{
		base.Spawn(position);

		StartCoroutine(WaitAndEnd());
	}

	IEnumerator WaitAndEnd()
	{
		particle.Play(true);
		yield return Utils.Yielder.GetTimeYielder(animTime);
		gameObject.SetActive(false);
	}
}
