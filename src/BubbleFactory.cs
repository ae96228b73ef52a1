/*
 * Pools Bubble instances under spawnRoot. Init preloads preloadCount inactive bubbles. GetInstance
 * returns the first inactive one or grows the pool, and the caller must activate it through
 * SetData, or the next call returns the same instance. ClearAll resets every active bubble back
 * into the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class BubbleFactory : MonoBehaviour
{
	[SerializeField]
	private Transform spawnRoot;
	[SerializeField]
	private int preloadCount;
	[SerializeField]
	private GameObject bbTemplate;

	private List<Bubble> bubbles;

	/// <summary>
	/// Must run before GetInstance, which reads the list.
	/// </summary>
	public void Init ()
	{
		bubbles = new List<Bubble> ();

		for (int i = 0; i < preloadCount; i++)
		{
			GameObject go = Instantiate<GameObject> (bbTemplate);
			Bubble bb = go.GetComponent<Bubble> ();
			go.transform.SetParent (spawnRoot);
			bb.Init ();
			bubbles.Add (bb);
		}
	}

	public Bubble GetInstance ()
	{
		// look for available instance int
		for (int i = 0; i < bubbles.Count; i++)
		{
			if (bubbles [i].isAvaiable)
			{
				return bubbles [i];
			}
		}

		// if not found available instance, create a new one
		GameObject go = Instantiate<GameObject> (bbTemplate);
		go.transform.SetParent (spawnRoot);
		Bubble bb = go.GetComponent<Bubble> ();
		bb.Init ();
		bubbles.Add (bb);
		return bb;
	}

	/// <summary>
	/// Bubbles that are already inactive are skipped.
	/// </summary>
	public void ClearAll ()
	{
		for (int i = 0; i < bubbles.Count; i++)
		{
			if (!bubbles [i].isAvaiable)
			{
				bubbles [i].ResetBubble ();
			}
		}
	}
}
