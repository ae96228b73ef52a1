/*
 * The player's launcher. Update follows the pointer, rotates the cannon, draws a predicted aim
 * path while the pointer is held above showBubbleLine, and shoots on release. Two queued colour
 * ids, main and sub, feed each shot. Shoot takes a pooled bubble from the factory, configures it
 * as main, hands it to shootContainer, then promotes sub and draws a new sub from the colours
 * still in the grid. Swapping animates the two preview renderers trading places, a bomb can
 * replace main, and Win fires the remaining shots as decorative arcs before invoking
 * actionDelegate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class BubbleCannon : MonoBehaviour
{
	/// <summary>
	/// Pairs a bubble id with the sprite the aim dots show for that id.
	/// </summary>
	[System.Serializable]
	class Shootable
	{
		public int id;
		public Sprite sprite;
	}

    public action actionDelegate;

	private Transform tf;
	private Camera cam;

	[SerializeField] private BubbleFactory factory;
	/// <summary>
	/// A fixed set of dots placed along the predicted path; their number also limits how long the
	/// path can be drawn.
	/// </summary>
	[SerializeField] GameObject[] aimObjects;

	[SerializeField] private Shootable[] shootables;
	public Transform spawner;
	public bool isEmptyBullet { get { return GameSystem.Gameplay.gameSession.ShotCount <= 0; } }
	public float speed;

	[SerializeField] ShootContainer shootContainer;

	private int shootItem;
	[SerializeField] private SpriteRenderer mainBulletSr;
	/// <summary>
	/// -1 marks an empty slot; UpdateUI then shows no sprite for it.
	/// </summary>
	private int mainBulletId;
	[SerializeField] private SpriteRenderer subBulletSr;
	private int subBulletId;

	[SerializeField] Transform showBubbleLine;
	/// <summary>
	/// True selects updateDist as the aim path length, false selects minDist.
	/// </summary>
	[SerializeField] private bool isFullRange = false;

	[SerializeField] private string shootSound;
	[SerializeField] private string swapSound;

	[SerializeField] [Header ("New Aimline value")] private float minDist;
	[SerializeField] private float updateDist;
	/// <summary>
	/// The path is sampled castUnitPerDist times per unit and gets aimObjPerDist dots per unit.
	/// </summary>
	[SerializeField] private int castUnitPerDist;
	[SerializeField] private float aimObjPerDist;
	[SerializeField] private int bombId;

	/// <summary>
	/// While set, it blocks shooting, equipping the bomb and another swap.
	/// </summary>
	private bool isSwaping = false;

	/// <summary>
	/// Reused by isPointerOverUI to avoid allocating a list every frame.
	/// </summary>
	List<UnityEngine.EventSystems.RaycastResult> hitResults = new List<UnityEngine.EventSystems.RaycastResult> ();

	public void ActiveFullRange (bool fullRange)
	{
		isFullRange = fullRange;
	}
	void Start ()
	{
		tf = transform;
		cam = Camera.main;
		bubbleSpawnableIds = new List<int> (shootables.Length);
		GameSystem.Gameplay.RegisterObject (this);
	}

	/// <summary>
	/// The aim dots are recoloured only when main is not empty. GetShootableById is dereferenced
	/// here, so every id that can be main needs an entry in shootables.
	/// </summary>
	private void UpdateUI ()
	{
		if (mainBulletId == -1)
		{
			mainBulletSr.sprite = null;
		} else
		{
			mainBulletSr.sprite = GameSystem.Gameplay.BehaviourDictionary.GetGraphic (mainBulletId).idleSprite;
			foreach (var a in aimObjects)
			{
				a.GetComponent<SpriteRenderer> ().sprite = GetShootableById (mainBulletId).sprite;
			}
		}
		if (subBulletId == -1)
		{
			subBulletSr.sprite = null;
		} else
		{
			subBulletSr.sprite = GameSystem.Gameplay.BehaviourDictionary.GetGraphic (subBulletId).idleSprite;
		}
	}

	/// <summary>
	/// Subtracting 90 degrees turns the cannon's local up axis toward the pointer. A pointer
	/// straight above gives atan2 = 90 and no rotation; a pointer to the right gives -90. The world
	/// point is returned with z = 0 so callers can compare it to showBubbleLine.
	/// </summary>
	Vector3 RotateTowardPointer (Vector3 pointerPosition)
	{
		Vector3 worldPos = cam.ScreenToWorldPoint (pointerPosition);
		worldPos.z = 0f;

		Vector3 dir = worldPos - tf.position;
		float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg - 90f;
		tf.rotation = Quaternion.Euler (0f, 0f, angle);
		
		return worldPos;
	}

	/// <summary>
	/// Marches from the spawner along spawner.up in steps of unitDist. The march reflects off the
	/// side walls and stops at the top boundary or at a bubble. A dot is dropped every
	/// objectDitance steps.
	/// </summary>
	private void UpdateLine ()
	{
		foreach (var a in aimObjects)
		{
			a.GetComponent<AimObject> ().UpdateObj ();
		}

		var grid = GameSystem.Gameplay.GridManager;
		var boundary = GameSystem.Gameplay.GridManager.WallBoundary;
		var matrix = grid.matrix;
		var caster = grid.caster;

		//New Aimline Variable
		float maxRange;
		if (isFullRange)
		{
			maxRange = updateDist;
		} else
		{
			maxRange = minDist;
		}
		// Example: maxRange 10 and castUnitPerDist 20 give 200 steps of 0.05 units. With
		// aimObjPerDist 4, objectDitance is 5, so a dot lands every 0.25 units.
		int unitCount = (int)(maxRange * castUnitPerDist);

		float unitDist = maxRange / unitCount;

		int objectDitance = (int)(castUnitPerDist / aimObjPerDist);

		float hitThreshold = matrix.BubblePhysicRadius;
		Vector3 pos = spawner.position;
		Vector3 dir = spawner.up;

		Vector3 newPos;
		float bubbRad = matrix.BubbleRadius;
		float left, right;


		int unitIndex = 0;
		int objectIndex = 0;
		while (unitIndex <= unitCount)
		{
			newPos = pos + dir * unitDist;
			if (newPos.y > boundary.boundaryTop)
				break;

			bool wallBounced = false;

			// Reflection mirrors how far the bubble's edge went past the wall. With the left wall
			// at -3 and left at -3.2, x moves 0.4 to the right, leaving the edge at -2.8, and
			// dir.x is forced positive.
			left = newPos.x - bubbRad;
			right = newPos.x + bubbRad;

			if (left < boundary.boundaryLeft)
			{
				newPos.x += 2f * (boundary.boundaryLeft - left);
				dir.x = Mathf.Abs (dir.x);
				wallBounced = true;
			} else if (right > boundary.boundaryRight)
			{
				newPos.x += 2f * (boundary.boundaryRight - right);
				dir.x = -Mathf.Abs (dir.x);
				wallBounced = true;
			}

			// ray cast check
			int hit;

			hit = 0;
			// The step is blocked by two or more valid overlaps. It is also blocked by a single
			// overlap whose distRatio is under GAME_CHECK_INTERSECTION.
			QuickPhysCaster[] results = caster.OverlapCircleOptimized (newPos, 1f);

			foreach (var pair in results)
			{
				if (pair.isValid)
				{
					hit++;
				}
			}

			bool intersection = false;
			if (hit <= 0)
				intersection = false;
			else if (hit >= 2)
			{
				intersection = true;
			} else
			{
				float dist = 0f;
				foreach (var pair in results)
				{
					if (pair.isValid)
					{
						dist = pair.distRatio;
					}
				}

				if (dist < Utils.Constant.GAME_CHECK_INTERSECTION)
				{
					intersection = true;
				} else
				{
					intersection = false;
				}
			}

			pos = newPos;

			if (intersection)
				break;

			unitIndex++;
			// Stops early once every dot is placed.
			if (unitIndex % objectDitance == 0)
			{
				if (!aimObjects[objectIndex].activeInHierarchy)
				{
					aimObjects[objectIndex].SetActive (true);
				}
				aimObjects[objectIndex].transform.position = pos;
				objectIndex++;
				if (objectIndex >= aimObjects.Length)
					break;
			}
		}

		// Hides the dots past the end of this frame's path.
		for (int i = objectIndex; i < aimObjects.Length; i++)
		{
			if (aimObjects[i].activeInHierarchy)
			{
				aimObjects[i].SetActive (false);
			}
		}
	}

	void RemoveLine ()
	{
		foreach (var a in aimObjects)
		{
			a.SetActive (false);
		}
	}

	/// <summary>
	/// A shot needs the grid ready for the next shot and at least one shot left. The shot is
	/// reduced before sub is refilled. Example: with 2 shots left, one remains after reducing, the
	/// old sub becomes main and holds that last shot, and sub is set to -1.
	/// </summary>
	void Shoot ()
	{
		if (GameSystem.Gameplay.GridManager.isReadyForNextShot && !isEmptyBullet)
		{
			GameSystem.Gameplay.Get<RotateBubbleObject> ().SetActive (false);
			GameSystem.Gameplay.Get<WitchControl> ().Animation_Shoot ();
			SoundSystem.soundEffects.PlaySoundEffect (shootSound);
			GameSystem.Gameplay.gameSession.ReduceShot ();
			Bubble b = factory.GetInstance ();
			b.SetData (Vector3.zero, GameSystem.Gameplay.GridManager.matrix.BubbleScale, 0, mainBulletId);
			mainBulletId = subBulletId;
			if (GameSystem.Gameplay.gameSession.ShotCount > 1)
			{
				subBulletId = GetSpawnBubbleId ();
			} else
			{
				subBulletId = -1;
			}

			b.transform.position = spawner.position;
			shootContainer.Shoot (b.gameObject, spawner.up, speed);

			GameSystem.Gameplay.GridManager.MarkAsShot ();
			UpdateBulletCount ();
			UpdateUI ();
		}
	}

	/// <summary>
	/// Resets the witch timer even when the swap is refused. A bomb in main cannot be swapped away,
	/// and an empty sub cannot be swapped in.
	/// </summary>
	public void SwapBubble ()
	{
		GameSystem.Gameplay.Get<WitchControl> ().ResetTimer ();
		if (!isSwaping && mainBulletId != bombId && GameSystem.Gameplay.GridManager.isReadyForNextShot
			&& subBulletId != -1)
		{
			StartCoroutine (SwapBubbleCour ());
		}
	}

	/// <summary>
	/// Lerps position and scale of both previews over BUBBLE_SWAP_TIME; Vector3.Lerp clamps, so
	/// overshoot of lerpTime past 1 is harmless.
	/// </summary>
	IEnumerator SwapBubbleCour ()
	{
		SoundSystem.soundEffects.PlaySoundEffect (swapSound);
		isSwaping = true;

		// time will decrease while rad will increase
		float swapTime = Utils.Constant.BUBBLE_SWAP_TIME;

		float radChangeSpeed = Mathf.PI / swapTime;
		float rad = 0f;

		Transform main = mainBulletSr.transform;
		Transform sub = subBulletSr.transform;

		Vector3 originalMain = main.transform.localPosition;
		Vector3 originalSub = sub.transform.localPosition;

		float lerpTime = 0f;
		float lerpTimeIncSpeed = 1f / swapTime;
		Vector3 bigScale = main.localScale;
		Vector3 smallScale = sub.localScale;
		while (swapTime > 0f)
		{
			rad += radChangeSpeed * Time.deltaTime;
			lerpTime += lerpTimeIncSpeed * Time.deltaTime;
			main.localPosition = Vector3.Lerp (originalMain, originalSub, lerpTime);
			main.localScale = Vector3.Lerp (bigScale, smallScale, lerpTime);

			sub.localPosition = Vector3.Lerp (originalSub, originalMain, lerpTime);
			sub.localScale = Vector3.Lerp (smallScale, bigScale, lerpTime);

			// time ticks.	
			swapTime -= Time.deltaTime;
			yield return Utils.Yielder.waitForEndOfFrame;
		}

		main.localPosition = originalSub;
		sub.localPosition = originalMain;

		// The renderer references are swapped instead of the sprites, because the renderer now in
		// the main position must become mainBulletSr. The ids are swapped to match.
		mainBulletSr = sub.GetComponent<SpriteRenderer> ();
		subBulletSr = main.GetComponent<SpriteRenderer> ();

		int temp = mainBulletId;
		mainBulletId = subBulletId;
		subBulletId = temp;

		UpdateUI ();

		isSwaping = false;
	}

	/// <summary>
	/// A buffer that FetchAllShootableIds refills with the colours that can currently be shot.
	/// </summary>
	List<int> bubbleSpawnableIds;

	/// <summary>
	/// Checks the bubble spawnable due to destroying single color.
	/// </summary>
	public void CheckingSpawnBubble ()
	{
		BubbleGridManager bgm = GameSystem.Gameplay.GridManager;

		bgm.FetchAllShootableIds (bubbleSpawnableIds);

		if (mainBulletId != -1 || subBulletId != -1)
		{
			if (mainBulletId != -1 && !bubbleSpawnableIds.Contains (mainBulletId))
			{
				mainBulletId = bubbleSpawnableIds[Random.Range (0, bubbleSpawnableIds.Count)];
			}
			if (subBulletId != -1 && !bubbleSpawnableIds.Contains (subBulletId))
			{
				subBulletId = bubbleSpawnableIds[Random.Range (0, bubbleSpawnableIds.Count)];
			}
		}
		UpdateUI ();
	}

	private int GetSpawnBubbleId ()
	{
		GameSystem.Gameplay.GridManager.FetchAllShootableIds (bubbleSpawnableIds);
		return bubbleSpawnableIds[Random.Range (0, bubbleSpawnableIds.Count)];
	}

	/// <summary>
	/// Returns null when no entry matches.
	/// </summary>
	private Shootable GetShootableById (int id)
	{
		foreach (var a in shootables)
		{
			if (a.id == id)
				return a;
		}
		return null;
	}

	/// <summary>
	/// The release is handled before the held check. On the release frame GetMouseButton is false,
	/// so the aim path is removed in the same frame. A shot fires only when the release point is
	/// above showBubbleLine.
	/// </summary>
	void Update ()
	{
		if (Input.GetMouseButtonUp (0) && !isPointerOverUI () && !isSwaping)
		{
			if (RotateTowardPointer (Input.mousePosition).y > showBubbleLine.position.y)
			{
				Shoot ();
			}
		}

		if (Input.GetMouseButton (0))
		{
			Vector3 p1 = RotateTowardPointer (Input.mousePosition);
			if (p1.y > showBubbleLine.position.y)
			{
				UpdateLine ();
			} else
			{
				RemoveLine ();
			}
		} else
		{
			RemoveLine ();
		}
	}

	/// <summary>
	/// Only touches are tested. Each touch position is raycast through the current EventSystem, and
	/// any hit counts as over the UI. With no touches this returns false.
	/// </summary>
	private bool isPointerOverUI ()
	{
		if (Input.touchCount > 0)
		{
			EventSystem currentEventSystem = EventSystem.current;
			PointerEventData eventData = new PointerEventData (currentEventSystem);
			bool isOverUI = false;
			foreach (Touch t in Input.touches)
			{
				hitResults.Clear ();
				eventData.position = t.position;

				currentEventSystem.RaycastAll (eventData, hitResults);

				if (hitResults.Count > 0)
				{
					isOverUI = true;
					break;
				}
			}
			return isOverUI;
		} else
		{
			return false;
		}
	}

	/// <summary>
	/// Both slots are drawn independently and may get the same colour. The cannon is then aimed at
	/// the screen centre.
	/// </summary>
	public void LoadAmmo ()
	{
		BubbleGridManager bgm = GameSystem.Gameplay.GridManager;

		bgm.FetchAllShootableIds (bubbleSpawnableIds);

		mainBulletId = bubbleSpawnableIds[Random.Range (0, bubbleSpawnableIds.Count)];
		subBulletId = bubbleSpawnableIds[Random.Range (0, bubbleSpawnableIds.Count)];

		UpdateUI ();

		UpdateBulletCount ();

		RotateTowardPointer (new Vector3 (Screen.width / 2f, Screen.height / 2f));
	}

	void UpdateBulletCount ()
	{
		UISystem.GetPanel<PanelGameplay> ().UpdateShotCount ();
	}

	public void WinAnimation ()
	{
		StartCoroutine (Win ());
	}

	/// <summary>
	/// Besides answering the question, a true result equips the bomb immediately.
	/// </summary>
	public bool CanEquipBomb ()
	{
		if (GameSystem.Gameplay.GridManager.isReadyForNextShot && !isSwaping && GameSystem.Gameplay.gameSession.ShotCount > 0 &&
			mainBulletId != bombId)
		{
	
			EquipBomb ();
			return true;
		}
		return false;
	}

	private void EquipBomb ()
	{
		mainBulletId = bombId;
		UpdateUI ();
	}
	/// <summary>
	/// Adds the end score for the remaining shots, then fires one bubble every 0.1 s in a random
	/// upward direction at 12 to 15 units per second. Each bubble sweeps itself after 1.2 s.
	/// Example: 5 shots left add 5 × ScorePerRemainingBubble and fire over 0.5 s. The integer
	/// Random.Range(1, 7) gives ids 1 to 6.
	/// </summary>
	IEnumerator Win ()
	{
		int bulletCount = GameSystem.Gameplay.gameSession.ShotCount;
		float cdTime = 0.1f;
		float destroyTime = 1.2f;
		GameSystem.Gameplay.gameSession.UpdateEndBallScore (bulletCount);
		subBulletId = -1;
		mainBulletId = Random.Range (1, 7);
		UpdateUI ();

		while (bulletCount > 0)
		{
			Bubble b = factory.GetInstance ();
			b.SetData (Vector3.zero, GameSystem.Gameplay.GridManager.matrix.BubbleScale, 0, mainBulletId);
			b.transform.position = spawner.position;

			Vector3 direction = new Vector3 (Random.Range (-0.175f, 0.175f), Random.Range (0.55f, 0.75f));
			float speed = Random.Range (12f, 15f);

			b.PhysicMove (direction * speed, destroyTime);
			bulletCount--;
			UISystem.GetPanel<PanelGameplay> ().UpdateShotCountWhenEndGame (bulletCount);

			SoundSystem.soundEffects.PlaySoundEffect (shootSound);

			yield return Utils.Yielder.GetTimeYielder (cdTime);

			mainBulletId = Random.Range (1, 7);
			UpdateUI ();
		}

		mainBulletId = -1;
		UpdateUI ();

		// Waits 1.68 s, longer than one bubble's 1.2 s flight, before invoking actionDelegate.
		yield return Utils.Yielder.GetTimeYielder (destroyTime * 1.4f);

        if(actionDelegate != null)
        {
            actionDelegate.Invoke();
        }
	}


}
