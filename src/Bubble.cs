/*
 * A pooled bubble sprite that a behaviour id configures and a set of coroutines moves. Init caches
 * components and its first two children, and must run before SetData. SetData then activates the
 * bubble and looks up its behaviour, swipe id, sprite and animation set from the gameplay
 * behaviour dictionary. A bubble counts as available to its pool while it is inactive, so the
 * falling and sweeping coroutines hand it back by deactivating it. Fall, Push and
 * SetTargetWithCoroutine share the anim slot, so each of them stops the previous one. Sweep,
 * ChangeBehaviour and PhysicMove start coroutines that are not tracked.
 */
using UnityEngine;
using System.Collections;

public class Bubble : MonoBehaviour
{
	private static string anim_idle = "idle";
	private static string anim_sweep = "sweep";
	private static string anim_transformIn = "transformIn";
	private static string anim_transformOut = "transformOut";

	private static string bubblePop = "bbpop";

	/// <summary>
	/// Taken from the graphic in SetData and kept through later behaviour changes;
	/// ChangingBehaviour plays clips from this set without replacing it.
	/// </summary>
	private BubbleAnimSet animSet;

	private IBehaviourDictionary bDict;

	/// <summary>
	/// Child 0 holds a second sprite that is shown only while a transformation runs.
	/// </summary>
	private GameObject subObject;
	/// <summary>
	/// Child 1 marks special behaviours; falling and sweeping hide it.
	/// </summary>
	private GameObject specialObj;

	public int index { get; private set; }

	public BaseBehaviour behaviour { get; private set; }
	public int behaviourId { get; private set; }
	public int swipeId { get; private set; }


	public Transform transform { get; private set; }
	public SpriteRenderer spriteRenderer { get; private set; }
	public Animation animation { get; private set; }


	private Coroutine coroutine_falling;
	private Coroutine coroutine_WaitForAnimEnd;

	/// <summary>
	/// Starts inactive so the factory sees a fresh instance as available.
	/// </summary>
	public void Init ()
	{
		gameObject.SetActive (false);
		spriteRenderer = GetComponent<SpriteRenderer> ();
		transform = GetComponent<Transform> ();
		subObject = transform.GetChild (0).gameObject;
		specialObj = transform.GetChild (1).gameObject;
		bDict = GameSystem.Gameplay.BehaviourDictionary;
		animation = GetComponent<Animation> ();
	}

	/// <summary>
	/// Stops a pending fall first, so a bubble reused from the pool does not keep moving under its
	/// new data.
	/// </summary>
	public void SetData (Vector3 localPosition, Vector3 localScale, int index, int type)
	{
		if (coroutine_falling != null)
		{
			StopCoroutine (coroutine_falling);
			coroutine_falling = null;
		}

		gameObject.SetActive (true);

		transform.localScale = localScale;
		transform.localPosition = localPosition;


		this.index = index;
		behaviour = bDict.GetBehaviour (type);
		behaviourId = type;
		swipeId = bDict.GetSwipeId (behaviourId);
		
		// A sprite set through SetSprite also resets the colour tint to white.
		var gr = bDict.GetGraphic (type);
		SetSprite (gr.idleSprite);

		animSet = gr.animSet;
		PlayAnimState (animSet.idle);

		subObject.SetActive (false);
		transform.rotation = Quaternion.identity;

		if (behaviour.IsSpecial ())
		{
			specialObj.SetActive (true);
		} else
		{
			specialObj.SetActive (false);
		}
	}

	void SetSprite (Sprite spr)
	{
		spriteRenderer.sprite = spr;
		spriteRenderer.color = Color.white;
	}

	// whether this bubble is being used or not
	public bool isAvaiable { get { return !gameObject.activeInHierarchy; } }


	#region Transformation Mechanism

	/// <summary>
	/// Changes the behaviour with transition. Grab transition data, start coroutine 
	/// with specific target.
	/// </summary>
	/// <param name="targetBehaviourId">Target behaviour identifier.</param>
	public void ChangeBehaviour (int targetBehaviourId)
	{
		StartCoroutine (ChangingBehaviour (targetBehaviourId));
	}

	/// <summary>
	/// Changes only the sprite; behaviour, behaviourId and swipeId stay the same.
	/// </summary>
	public void ChangeSprite (int targetBeaviourId)
	{
		SetSprite (bDict.GetGraphic (targetBeaviourId).idleSprite);
		transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// bg is the target graphic and bg2 the current one. If the target is a base behaviour, the
	/// main renderer keeps the old sprite, the overlay shows the new one, and transformOut plays.
	/// Otherwise the main renderer shows the new sprite over the old one in the overlay, and
	/// transformIn plays.
	/// </summary>
	IEnumerator ChangingBehaviour (int targetBehaviourId)
	{
		BubbleGraphic bg = bDict.GetGraphic (targetBehaviourId);
		BubbleGraphic bg2 = bDict.GetGraphic (behaviourId);

		// The identity switches before the first yield, so any code that reads behaviour or
		// swipeId during the animation already sees the target.
		behaviourId = targetBehaviourId;
		swipeId = bDict.GetSwipeId (behaviourId);
		behaviour = bDict.GetBehaviour (behaviourId);

		SpriteRenderer subSr = subObject.GetComponent<SpriteRenderer> ();
		subObject.SetActive (true);

		float time = 0f;
		// sub sprite start transition
		if (bDict.IsBaseBehaviour (targetBehaviourId))
		{
			spriteRenderer.sprite = bg2.idleSprite;
			subSr.sprite = bg.idleSprite;
			PlayAnimState (animSet.transformOut);
			time = animation.GetClip (animSet.transformOut).length;
		} else
		{
			spriteRenderer.sprite = bg.idleSprite;
			subSr.sprite = bg2.idleSprite;
			PlayAnimState (animSet.transformIn);
			time = animation.GetClip (animSet.transformIn).length;
		}

		yield return Utils.Yielder.waitForEndOfFrame;

		// The wait is one end-of-frame plus the clip length. After it, the overlay is hidden and
		// the bubble returns to idle.
		yield return Utils.Yielder.GetTimeYielder (time);

		subObject.SetActive (false);
		// bubble back to normal
		if (bDict.IsBaseBehaviour (targetBehaviourId))
		{
			SetSprite (bg.idleSprite);
			spriteRenderer.sprite = bg.idleSprite;
		} else
		{
			spriteRenderer.color = Color.white;
		}
		PlayAnimState (animSet.idle);
	}
	#endregion

	/// <summary>
	/// Deactivating the bubble makes isAvaiable true again, so the factory can reuse it.
	/// </summary>
	public void ResetBubble ()
	{
		if (coroutine_falling != null)
		{
			StopCoroutine (coroutine_falling);
			coroutine_falling = null;
		}
		spriteRenderer.color = Color.white;
		gameObject.SetActive (false);
	}

	private void PlayAnimState (string state)
	{
		animation.Play (state);
	}

	private void StopAnimator ()
	{
		spriteRenderer.color = Color.white;
		if (coroutine_WaitForAnimEnd != null)
		{
			StopCoroutine (coroutine_WaitForAnimEnd);
			coroutine_WaitForAnimEnd = null;
		}
	}

	private Coroutine anim;

	#region interact

	/// <summary>
	/// Fall this instance.
	/// </summary>
	public void Fall ()
	{
		if (anim != null) 
		{
			StopCoroutine (anim);
		}
		anim = StartCoroutine (_Falling ());
	}

	/// <summary>
	/// The fall starts with a horizontal speed from 0.5 to 2 in a random direction and no vertical
	/// speed. Gravity then builds vel.y every frame for 1.5 seconds, and the bubble is deactivated
	/// back into the pool.
	/// </summary>
	IEnumerator _Falling ()
	{
		specialObj.SetActive (false);
		Vector3 vel = new Vector2 (Random.Range (0.5f, 2f), 0f);
		// The integer Random.Range excludes its upper bound, so this returns 0 or 1 and flips the
		// direction half the time.
		vel.x = (Random.Range (0, 2) == 0) ? -vel.x : vel.x;
		vel.y = (vel.y > 0) ? vel.y : -vel.y;

		float gravity = Utils.Constant.PHYSIC_GRAVITY_ACCELERATION;

		float time = 0f;
		while (time < 1.5f)
		{
			vel.y += gravity * Time.deltaTime;
			transform.position += vel * Time.deltaTime;
			time += Time.deltaTime;
			yield return Utils.Yielder.waitForEndOfFrame;
		}
		gameObject.SetActive (false);
		coroutine_falling = null;


		StopAnimator ();
	}

	IEnumerator WaitForAnimPlay ()
	{
		yield return Utils.Yielder.waitForEndOfFrame;
		coroutine_WaitForAnimEnd = null;
		spriteRenderer.color = Color.white;
	}
	/// <summary>
	/// Sweep this instance.
	/// </summary>
	public void Sweep ()
	{
		StartCoroutine (Sweeping ());
	}

	/// <summary>
	/// Plays the sweep clip and the pop sound and waits for the clip to finish. It then spawns the
	/// pop effect at the bubble's position, resets to idle and white, and deactivates the bubble.
	/// </summary>
	IEnumerator Sweeping ()
	{
		specialObj.SetActive (false);
		PlayAnimState (animSet.sweep);
		SoundSystem.soundEffects.PlaySoundEffect (bubblePop);
		yield return Utils.Yielder.GetTimeYielder (animation.GetClip (animSet.sweep).length);

		// sweep visual effect
		VisualSystem.GetVisualEffectDict<IngameVisualDictionary> ().GetEffect<BubblePopVisualEffect> ("bubblePop").Spawn (transform.position);

		PlayAnimState (animSet.idle);
		spriteRenderer.color = Color.white;
		gameObject.SetActive (false);
	}

	public void Push (Vector3 direction)
	{
		if (anim != null)
		{
			StopCoroutine (anim);
		}
		anim = StartCoroutine (PushEffect (direction));
	}

	/// <summary>
	/// The effect lasts ANIM_TIME_BUBBLE_PUSH_EFFECT and is split into two equal halves. The first
	/// half drifts along direction at PHYSIC_BUBBLE_PUSH_SPEED. The second half returns at the same
	/// speed.
	/// </summary>
	IEnumerator PushEffect (Vector3 direction)
	{
		float totalTime = Utils.Constant.ANIM_TIME_BUBBLE_PUSH_EFFECT;
		totalTime /= 2;

		float forceAmount = Utils.Constant.PHYSIC_BUBBLE_PUSH_SPEED;
		// Normalising first makes the speed independent of the length of the vector passed in.
		direction = direction.normalized * forceAmount;

		float timer = 0f;
		while (timer < totalTime)
		{
			transform.position += direction * Time.deltaTime;
			timer += Time.deltaTime;
			yield return Utils.Yielder.waitForEndOfFrame;
		}

		var matrix = GameSystem.Gameplay.GridManager.matrix;
		timer = 0f;
		int indexOf = 0;
		direction *= -1f;
		while ( timer < totalTime)
		{
			// Looked up every frame, because the bubble may leave the matrix during the push.
			// While the bubble is in the matrix it homes on its grid slot; otherwise it just
			// reverses its drift.
			indexOf = matrix.GetBubbleIndex (this);
			if (indexOf != -1)
			{
				transform.position = Vector3.MoveTowards (transform.position, matrix.GetBubblePosition (this),
					forceAmount * Time.deltaTime);
			} else
			{
				transform.position += direction * Time.deltaTime;
			}
			timer += Time.deltaTime;
			yield return Utils.Yielder.waitForEndOfFrame;
		}

		// Snaps onto the exact slot, because MoveTowards may stop short when the half ends.
		if (indexOf != -1)
		{
			transform.position = matrix.GetBubblePosition (this);
		}
	}


	public void PhysicMove (Vector3 direction, float selfDestroyTime)
	{
		StartCoroutine (PhysicMoveEffect (direction, selfDestroyTime));
	}

	/// <summary>
	/// A ballistic arc: gravity is added to the launch velocity each frame for selfDestroyTime
	/// seconds. The coroutine then runs Sweeping inline, so the bubble pops and returns to the
	/// pool.
	/// </summary>
	IEnumerator PhysicMoveEffect (Vector3 direction, float selfDestroyTime)
	{
		float gravity = Utils.Constant.PHYSIC_GRAVITY_ACCELERATION;

		float time = 0f;
		while (time < selfDestroyTime)
		{
			direction.y += gravity * Time.deltaTime;
			transform.position += direction * Time.deltaTime;
			time += Time.deltaTime;
			yield return Utils.Yielder.waitForEndOfFrame;
		}
		yield return Sweeping ();
	}

	/// <summary>
	/// SetTargetPosition only stores this value. A running Retargeting reads it every frame, so
	/// storing a new target redirects a move already under way.
	/// </summary>
	private Vector3 targetPosition;

	public void SetTargetPosition (Vector3 targetPosition)
	{
		this.targetPosition = targetPosition;
	}

	public void SetTargetWithCoroutine (Vector3 targetPosition)
	{
		this.targetPosition = targetPosition;
		if (anim != null)
		{
			StopCoroutine (anim);
		}
		anim = StartCoroutine (Retargeting ());
	}

	/// <summary>
	/// Moves at 6 units per second for one second, then snaps onto the target. A target farther
	/// than about 6 units away is reached by a jump at the end.
	/// </summary>
	IEnumerator Retargeting ()
	{
		float time = 1f;
		float speed = 6f;
		while (time > 0f)
		{
			transform.position = Vector3.MoveTowards (transform.position, targetPosition, speed * Time.deltaTime);
			yield return Utils.Yielder.waitForEndOfFrame;
			time -= Time.deltaTime;
		}
		transform.position = targetPosition;
	}

	#endregion

}
