/*
 * Winks a sprite at random while enabled: the first wink comes 2 to 8 seconds after enabling,
 * later ones 3.8 to 6.2 seconds after the previous wink ends, each showing the wink sprite for
 * 0.15 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BirdControl : MonoBehaviour 
{
	[SerializeField] Sprite wink, normal;

	static float 
	baseInterval = 5f,
	rangeIntervalAtStart = 3f,
	rangeIntervalContinue = 1.2f,
	winkAnimStep = 0.15f;

	Coroutine cour;

	SpriteRenderer sr;

	void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
	}

	void OnEnable()
	{
		cour = StartCoroutine(Anim());
	}

	IEnumerator Anim()
	{
		// Reset on every enable, since disabling mid-wink leaves the wink sprite showing.
		sr.sprite = normal;

		float startAt = Random.Range(baseInterval - rangeIntervalAtStart, baseInterval + rangeIntervalAtStart);
		yield return Utils.Yielder.GetTimeYielder(startAt);
		while(true)
		{
			yield return Wink();

			startAt = Random.Range(baseInterval - rangeIntervalContinue, baseInterval + rangeIntervalContinue);
			yield return Utils.Yielder.GetTimeYielder(startAt);
		}
	}

	IEnumerator Wink()
	{
		sr.sprite = wink;

		yield return Utils.Yielder.GetTimeYielder(winkAnimStep);

		sr.sprite = normal;
	}

	void OnDisable()
	{
		if(cour != null)
		{
			StopCoroutine(cour);
			cour = null;
		}
	}
}
