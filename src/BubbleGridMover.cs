/*
 * Slides the grid root so that it sits at the top of the gameplay area until its lowest filled row
 * would pass the bottom edge, after which the root is raised to keep that row on the edge.
 * UpdatePosition computes the target, stops any running move, and starts MoveTo on a hidden
 * MoveHelper component. MoveTo steps the transform each frame and re-targets every bubble to its
 * recomputed cell position. IsMoving stays true from UpdatePosition until the coroutine ends or no
 * move is needed. The Builder needs SetRoot before SetOriginalPosition, and InitInfo supplies the
 * matrix and manager.
 */
using System.Collections;
using static Utils;
using UnityEngine;

public class BubbleGridMover
{
	//================================================================================
	// PROPERTIES
	//================================================================================
	public Transform Transform { get; private set; }
	public Vector3 OriginalPosition { get; private set; }
	/// <summary>
	/// Cleared only at the end of MoveTo or when UpdatePosition decides no move is needed.
	/// </summary>
	public bool IsMoving { get; private set; }

	//================================================================================
	// ATTRIBUTES
	//================================================================================
	/* Helper class */
	private MoveHelper moveHelper;
	private BubbleGridManager manager;
	private BubbleGridMatrix matrix;

	/* Move time variables */
	private float waitTime;
	/// <summary>
	/// Handle to the running MoveTo, so that a new UpdatePosition can stop it before starting
	/// another.
	/// </summary>
	private Coroutine coroutine_moving;
	/// <summary>
	/// Set to gridSkipMoveSpeed for start moves and reset to gridNormalMoveSpeed when one finishes;
	/// otherwise it keeps its earlier value.
	/// </summary>
	private float curMoveSpeed;

	/* Move speed constants */
	private float gridNormalMoveSpeed = 2f;
	/// <summary>
	/// Units per second, since MoveTo multiplies by Time.deltaTime.
	/// </summary>
	private float gridSkipMoveSpeed = 7f;

	//================================================================================
	// CONTRUCTOR
	//================================================================================
	private BubbleGridMover()
	{
		// The mover is a plain class, so this component on a new GameObject hosts its coroutines.
		GameObject go = new GameObject("__MoveHelper__");
		moveHelper = go.AddComponent<MoveHelper>();
	}

	//================================================================================
	// ACTION METHODS
	//================================================================================
	public void SetFlag()
	{
		// Marks the grid busy without starting any motion.
		IsMoving = true;
	}
	public void SetWaitTime(float waitTime)
	{
		// Consumed once by the next MoveTo, which then resets it to 0.
		this.waitTime = waitTime;
	}

	public void SetPositionToOriginal()
	{
		this.Transform.position = OriginalPosition;
	}

	//================================================================================
	// ACTION METHODS
	//================================================================================
	public void UpdatePosition(bool force = false)
	{
		IsMoving = true;

		// Number of rows in the list, padded rows included.
		int rowNum = matrix.bubbleList.Count / matrix.GridWidth;
		int lastFilledRow = 0;
		bool result;
		// Scans from the bottom row upward and stops at the first row holding any bubble; row 0 is
		// never scanned, so lastFilledRow stays 0 if only row 0 is filled.
		for (int row = rowNum - 1; row > 0; row--)
		{
			result = false;
			for (int coloumn = 0; coloumn < matrix.GridWidth; coloumn++)
			{
				if (matrix.GetBubbleAt(row * matrix.GridWidth + coloumn) != null)
				{
					result = true;
					break;
				}
			}
			if (result)
			{
				lastFilledRow = row;
				break;
			}
		}
		// For example, with BubbleSize 1, ratio 0.85 and lastFilledRow 10, height is 8.5.
		var height = lastFilledRow * matrix.BubbleSize * matrix.DistanceRatioPerRow;

		Vector3 newPosition;
		if (height < matrix.GameplayArea.height)
		{
			newPosition = matrix.GameplayArea.topLeft;
		}
		else
		{
			// The root is raised by height above the bottom, so the last filled row sits on the
			// bottom edge; with height 8.5 and an area height of 8, the root goes 8.5 above
			// botLeft.
			newPosition = matrix.GameplayArea.botLeft + new Vector2(0, height);
		}

		// Moves shorter than a bubble radius are skipped unless force is set.
		if (Vector3.Distance(this.Transform.position, newPosition) > matrix.BubbleRadius || force)
		{
			if (coroutine_moving != null)
			{
				moveHelper.StopCoroutine(coroutine_moving);
			}
			coroutine_moving = moveHelper.StartCoroutine(this.MoveTo(newPosition, force));
		}
		else
		{
			IsMoving = false;
		}
	}

	//================================================================================
	// COROUTINES METHODS
	//================================================================================
	private IEnumerator MoveTo(Vector3 position, bool isAtStart)
	{
		IsMoving = true;

		if (waitTime > 0)
		{
			// The delay applies only to the first run after SetWaitTime.
			yield return Yielder.GetTimeYielder(waitTime);
			waitTime = 0;
		}

		if (isAtStart)
		{
			curMoveSpeed = gridSkipMoveSpeed;
		}

		float time = 0;
		while (true)
		{
			var tempPos = this.Transform.localPosition;
			tempPos = Vector3.MoveTowards(tempPos, position, curMoveSpeed* Time.deltaTime);
			this.Transform.localPosition = tempPos;
			time += Time.deltaTime;
			for (int i = 0; i < matrix.bubbleList.Count; i++)
			{
				if (matrix.GetBubbleAt(i) != null)
				{
					// Cell positions are recomputed from Root each frame, so bubbles follow the
					// moving grid.
					matrix.GetBubbleAt(i).SetTargetPosition(matrix.GetBubblePosition(i));
				}
			}
			yield return Yielder.waitForEndOfFrame;
			// Checked after the frame yield; within 0.02 of the target the loop stops.
			if (Vector3.Distance(tempPos, position) < 0.02f)
			{
				break;
			}
		}

		if (isAtStart)
		{			
			var translateTime = 1f;
			// After a start move, the manager animates for one second before the normal speed is
			// restored.
			manager.AnimateRepositionElement(translateTime);
			yield return Yielder.GetTimeYielder(translateTime);
			curMoveSpeed = gridNormalMoveSpeed;
		}
		
		IsMoving = false;
		coroutine_moving = null;
	}

	//================================================================================
	// BUILDER SUBCLASS
	//================================================================================
	public class Builder
	{
		private BubbleGridMover mover;

		public Builder()
		{
			this.mover = new BubbleGridMover();
		}

		public BubbleGridMover Build()
		{
			return mover;
		}

		public BubbleGridMover.Builder SetRoot(Transform root)
		{
			mover.Transform = root;
			return this;
		}

		public BubbleGridMover.Builder SetOriginalPosition()
		{
			// Reads Transform, so SetRoot must be called first.
			mover.OriginalPosition = mover.Transform.position;
			return this;
		}

		public BubbleGridMover.Builder InitInfo(BubbleGridManager manager)
		{
			// The manager's matrix must already exist, because it is captured here.
			mover.matrix = manager.matrix;
			mover.manager = manager;
			return this;
		}
	}

	//================================================================================
	// SUBCLASS CLASS
	//================================================================================
	private class MoveHelper : MonoBehaviour { }
}
