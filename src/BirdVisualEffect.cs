/*
 * Runs from SetTarget, not Spawn: grows for half a second, flies in local space to within 3 units
 * of target with rising speed while shrinking to 1, then calls EarnBird and deactivates.
 */
using UnityEngine;
using System.Collections;

public class BirdVisualEffect : VisualEffect
{
    Vector3 target;
    float moveSpeed = 200f, moveSpeedPerSec = 500f;

	public void SetTarget(Vector3 target)
	{
		this.target = target;

		StartCoroutine(EffectCour());
	}

    public override void Spawn(Vector3 position)
    {
        base.Spawn(position);
    }

    IEnumerator EffectCour()
    {
        Transform tf = transform;
        yield return Utils.Yielder.waitForEndOfFrame;
        Vector3 targetScale = Vector3.one * 1.8f;
        float time = 0;
        while(time < .5f)
        {
            // Elapsed time is the lerp factor, so growth stops near 1.4 scale, not 1.8.
            tf.localScale = Vector3.Lerp(Vector3.one, targetScale, time);
            yield return Utils.Yielder.waitForEndOfFrame;

            time += Time.deltaTime;
        }

        float ms = moveSpeed;
        // Rate chosen to return to scale 1 in half a second: from 1.4 it shrinks 0.8 per second.
        float scaleSpeed = (tf.localScale.x-1) * 2f;
        while(Vector3.Distance(tf.localPosition, target) > 3f)
        {
            tf.localPosition = Vector3.MoveTowards(tf.localPosition, target, ms * Time.deltaTime);
            ms += moveSpeedPerSec * Time.deltaTime;

            tf.localScale = Vector3.MoveTowards(tf.localScale, Vector3.one, scaleSpeed * Time.deltaTime);
			
			yield return Utils.Yielder.waitForEndOfFrame;
		}

		UISystem.GetPanel<PanelGameplay>().EarnBird();

        gameObject.SetActive(false);
    }
}
