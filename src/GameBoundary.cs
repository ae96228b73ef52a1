using UnityEngine;

/* Data structure maintaining the bondary of a game object */
public struct GameBoundary
{
	public Vector2 topLeft;
	public Vector2 botRight;

	public GameBoundary(Vector3 topLeft, Vector3 botRight)
	{
		this.topLeft = topLeft;
		this.botRight = botRight;
	}

	// ================================================================================
	// PROPERTIES
	// ================================================================================

	// Calculate center position
	public Vector2 center
	{
		get
		{
			return (topLeft + botRight) / 2.0f;
		}
	}

	public Vector2 botMiddle
	{
		get
		{
			return new Vector2((topLeft.x + botRight.x) / 2.0f, botRight.y);
		}
	}

	public Vector2 topMiddle
	{
		get
		{
			return new Vector2((topLeft.x + botRight.x) / 2.0f, topLeft.y);
		}
	}

	public Vector2 botLeft
	{
		get
		{
			return new Vector2(topLeft.x, botRight.y);
		}
	}

	public Vector2 topRight
	{
		get
		{
			return new Vector2(botRight.x, topLeft.y);
		}
	}

	// Calculate width
	public float width
	{
		get
		{
			/* 
			 * NOTE: if botRight.x was less than topLeft.x -1 then it was in the wrong order
			 * this can not be happen, we always suppose botRight.x is always greater than topLeft.x
			*/
			float w = botRight.x - topLeft.x;
			return w > 0 ? w : -w;
		}
	}

	// Calculate height
	public float height
	{
		get
		{
			/* 
			 * NOTE: if topLeft.y was less than botRight.y -1 then it was in the wrong order
			 * this can not be happen, we always suppose topLeft.y is always greater than botRight.y
			*/
			float h = topLeft.y - botRight.y;
			return h > 0 ? h : -h;
		}
	}

	// ================================================================================
	// HELPER FUNCTION
	// ================================================================================

	/*
	 * Check if a point is inside this boundary frame
	 */
	public bool IsPointInsideBoundary(Vector3 point)
	{
		if (point.x < topLeft.x
			|| point.x > botRight.x
			|| point.y > topLeft.y
			|| point.y < botRight.y)
		{
			return false;
		}
		return true;
	}

	public bool CanThisPointReflect(Vector3 point)
	{
		return (point.x < topLeft.x || point.x > botRight.x);
	}

	public bool IsPointOutOfRange(Vector3 point)
	{
		return point.y > topLeft.y;
	}

	/*
	 * pointOutOfRange is a point that is outOfRange in this boundary
	 * its position is transformed back to boundary coordinate as reflection
	 */
	public Vector3 GetReflectionPoint(Vector3 pointOutOfRange, ref Vector3 direction)
	{
		Vector3 newPoint = pointOutOfRange;
		if (newPoint.x < topLeft.x)
		{
			// The overshoot past the wall is mirrored back inside. For example, with a left wall
			// at 0, x = -0.3 becomes 0.3.
			newPoint.x += 2 * (topLeft.x - newPoint.x);
		}
		else if (newPoint.x > botRight.x)
		{
			newPoint.x += 2 * (botRight.x - newPoint.x);
		}

		// The direction is flipped even when the point was inside horizontally, so call this only
		// when CanThisPointReflect is true.
		direction.x *= -1f;

		return newPoint;
	}
}
