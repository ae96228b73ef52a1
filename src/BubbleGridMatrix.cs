/*
 * Stores a hex-offset bubble grid as a flat row-major list, where index = y * GridWidth + x, a
 * null entry marks an empty cell, and odd rows sit half a bubble to the right. The nested Builder
 * sets the width, the sizes derived from the boundary, the root and the row ratio. Its Final call
 * runs CacheVariables, which GetBubblePosition and the world-to-cell conversions depend on.
 * GetBubbleAt pads the list with null rows on demand, so even reads can raise bubbleList.Count.
 * Every neighbour search writes into one shared seven-slot castResults array and returns it, so
 * each call overwrites the previous result.
 */
using System.Collections.Generic;
using static Utils;
using UnityEngine;

/// <summary>
/// The constructor is private, so instances come only from the nested Builder.
/// </summary>
public class BubbleGridMatrix
{
	//================================================================================
	// PROPERTIES & STRUCT
	//================================================================================
	public GameBoundary GameplayArea;

	/// <summary>
	/// Horizontal distance between the centres of neighbouring cells in a row. SetGameBoundary
	/// derives it so that column 0 and column GridWidth - 1 sit exactly the boundary width apart.
	/// </summary>
	public float BubbleSize;
	public Vector3 BubbleScale;
	public float BubbleRadius;
	/// <summary>
	/// BubblePhysicRadius and BubblePhysicSize are the visual radius and size scaled by
	/// Constant.GAME_PHYSIC_RADIUS_RATIO.
	/// </summary>
	public float BubblePhysicRadius;
	public float BubblePhysicSize;

	/// <summary>
	/// Cells per row; every conversion between an index and (x, y) divides or multiplies by it.
	/// </summary>
	public int GridWidth;
	/// <summary>
	/// Vertical row spacing as a fraction of BubbleSize; for example, 0.85 with BubbleSize 1 puts
	/// rows 0.85 apart.
	/// </summary>
	public float DistanceRatioPerRow;

	/// <summary>
	/// Set only by Builder.CountSpecialBird, so it keeps the count taken at build time even after
	/// bubbles are removed.
	/// </summary>
	public int MaxSpecialBubble;

	/// <summary>
	/// Row-major cell storage where null means an empty cell; Remove writes null instead of
	/// shrinking the list, so every other bubble keeps its index.
	/// </summary>
	public List<Bubble> bubbleList;
	/// <summary>
	/// World origin of cell (0, 0); higher rows lie further down, at lower y.
	/// </summary>
	public Transform Root;

	//================================================================================
	// ATTRIBUTES
	//================================================================================
	/* Manager class */
	private BubbleGridManager manager;

	/* Caching grid raycast result + variables */
	private GridCastResult[] castResults;
	// Cache Variables
	private float cache_RowDistance;
	/// <summary>
	/// Reciprocals let the coordinate conversions multiply instead of divide; they hold usable
	/// values only after CacheVariables has run.
	/// </summary>
	private float cache_RowDistanceReverse;
	private float cache_BubbleSizeReverse;
	/// <summary>
	/// Scratch value used only by GetBubbleAt while padding.
	/// </summary>
	private int cacheInt;

	//================================================================================
	// CONSTUCTOR
	//================================================================================

	private BubbleGridMatrix()
	{
		bubbleList = new List<Bubble>();

		// Seven slots: slot 0 for the cell itself and slots 1 to 6 for its six neighbours, or all
		// seven as candidates in the empty-cell search.
		castResults = new GridCastResult[7];
		for (int i = 0; i < castResults.Length; i++)
		{
			// An index of -1 marks a slot as holding no result; GridCastResult.isValid tests
			// exactly this.
			castResults[i] = new GridCastResult(-1, Vector3.zero);
		}
	}

	/// <summary>
	/// Needs BubbleSize and DistanceRatioPerRow to be set first, and must run again if either
	/// changes, because the cached row distance and reciprocals are not refreshed on their own.
	/// </summary>
	public void CacheVariables()
	{
		cache_RowDistance = BubbleSize * DistanceRatioPerRow;
		cache_RowDistanceReverse = 1.0f / cache_RowDistance;
		cache_BubbleSizeReverse = 1.0f / BubbleSize;
	}

	//================================================================================
	// CONTROL METHODS
	//================================================================================
	public void Clear()
	{
		// Empties the list completely, so the next GetBubbleAt pads from a count of zero.
		this.bubbleList.Clear();
	}

	public void Occupy(Bubble b, int index)
	{
		// The list indexer does not grow the list, so index must already be below Count, for
		// example after GetBubbleAt or a neighbour search has touched that cell.
		this.bubbleList[index] = b;
		b.SetTargetWithCoroutine(GetBubblePosition(index));
	}

	public Bubble GetBubbleAt(int x, int y)
	{
		// Row-major mapping; for example, with GridWidth 10, cell (3, 2) is index 23.
		return GetBubbleAt(y * GridWidth + x);
	}

	public Bubble GetBubbleAt(int index)
	{
		if (index >= this.bubbleList.Count)
		{
			// Pads by whole rows until index is in range. For example, with Count 20, GridWidth 10
			// and index 25: 25 - 20 = 5, then (5 / 10 + 1) * 10 = 10 nulls are added, giving Count
			// 30.
			cacheInt = index - bubbleList.Count;
			cacheInt = (cacheInt / GridWidth + 1) * GridWidth;
			for (int i = 0; i < cacheInt; i++)
			{
				bubbleList.Add(null);
			}
		}

		return this.bubbleList[index];
	}

	public int GetBubbleIndex(Bubble b)
	{
		// Linear search that returns -1 when b is not in the list.
		return this.bubbleList.IndexOf(b);
	}

	public void Remove(Bubble b)
	{
		int index = GetBubbleIndex(b);
		Remove(index);
	}

	public void Remove(int index)
	{
		this.bubbleList[index] = null;
	}

	public void RemoveAndSweep(Bubble b)
	{
		// The bubble is swept before its cell is cleared; the lookup by reference happens
		// afterwards.
		b.Sweep();
		Remove(b);
	}

	public void RemoveAndSweep(int index)
	{
		// May pad the list; an empty cell is left untouched and nothing is swept.
		var b = GetBubbleAt(index);
		if (b != null)
		{
			b.Sweep();
			Remove(index);
		}
	}

	//================================================================================
	public int GetSpecialBubbleCount()
	{
		int res = 0;
		for (int i = 0; i < this.bubbleList.Count; i++)
		{
			if (this.bubbleList[i] != null && this.bubbleList[i].behaviour.IsSpecial())
			{
				res++;
			}
		}
		return res;
	}

	//================================================================================
	// BUBBLE TARGETING METHODS
	//================================================================================

	public void FetchAllShootableIds(List<int> ids)
	{
		// Cleared first, then filled with distinct swipeId values of bubbles whose behaviour
		// reports CanBeMarkAsClearableByManager; the Contains check keeps each id once.
		ids.Clear();

		for (int i = 0; i < this.bubbleList.Count; i++)
		{
			if (this.bubbleList[i] != null && this.bubbleList[i].behaviour.CanBeMarkAsClearableByManager()
				&& !ids.Contains(bubbleList[i].swipeId))
			{
				ids.Add(this.bubbleList[i].swipeId);
			}
		}
	}

	public Vector3 GetNearestAvaiablePosition(Vector3 worldPosition, out int index)
	{
		// Calculate Coordinate
		var distance = worldPosition - this.Root.transform.position;

		// Negated because rows run downward from Root. For example, with a row distance of 0.85, a
		// point 1.7 below Root rounds to row 2.
		var y = -Mathf.RoundToInt(distance.y * cache_RowDistanceReverse);
		int x = 0;

		if (y % 2 != 0)
		{
			// Odd rows are shifted right by half a bubble, so the shift is undone before rounding.
			// For example, dx 1.5 on row 1 becomes 1.0, giving column 1.
			distance.x = distance.x - BubbleSize * 0.5f;
		}
		x = Mathf.RoundToInt(distance.x * cache_BubbleSizeReverse);

		x = x < 0 ? 0 : x;
		y = y < 0 ? 0 : y;

		var resultPos = Vector3.zero;
		var smallestDist = Mathf.Infinity;
		// Fills the shared castResults with empty attachable cells around (x, y); the loop below
		// reads them.
		GetAllEmptyAvaiablePosition(x, y);
		// If no slot is valid, the method returns Vector3.zero with index 0.
		index = 0;
		{
			float newDistance;
			for (int i = 0; i < castResults.Length; i++)
			{
				if (castResults[i].index != -1
					&& Utils.Math.CheckDistanceOutMagnitudeOptimized(worldPosition, castResults[i].pos, smallestDist, out newDistance)
					)
				{
					// The square root of newDistance becomes the bound that later candidates must
					// beat.
					smallestDist = Mathf.Sqrt(newDistance);
					resultPos = castResults[i].pos;
					index = castResults[i].index;
				}
			}
		}

		return resultPos;
	}

	public GridCastResult[] GetAllValidBubblesAround(Bubble b)
	{
		// Only the neighbour slots 1 to 6 can be filled here, because includeSelf defaults to
		// false.
		var index = GetBubbleIndex(b);
		GetAllBubblesAdjacient(index);
		return this.castResults;
	}

	public GridCastResult[] GetAllSuitablePositions(int index)
	{
		int x = index % GridWidth;
		var y = index / GridWidth;
		return GetAllEmptyAvaiablePosition(x, y);
	}

	public GridCastResult[] GetAllEmptyAvaiablePosition(int x, int y)
	{
		for (int i = 0; i < castResults.Length; i++)
		{
			castResults[i].index = -1;
		}

		// A cell qualifies if it is empty and either touches an occupied cell (HasAnyNeighbour)
		// or, in some even-row checks, lies in row 0. Even rows probe (x, y), (x-1, y), (x, y-1),
		// (x, y+1), (x+1, y), (x-1, y-1) and (x-1, y+1). Odd rows swap the x-1 diagonals for x+1:
		// (x+1, y-1) and (x+1, y+1).
		if (y % 2 == 0)
		{
			// case 0 : left side
			if (GetBubbleAt(y * GridWidth + x) == null && (HasAnyNeighbour(x, y) || y == 0))
			{
				// Slot 0 is the probed cell itself, so a hit right under the shot point can be
				// picked.
				castResults[0].SetData(y * GridWidth + x, GetBubblePosition(x, y));
			}

			// case 1: right side
			if (x - 1 >= 0 && GetBubbleAt(y * GridWidth + (x - 1)) == null && (HasAnyNeighbour(x - 1, y) || y == 0))
			{
				castResults[1].SetData(y * GridWidth + x - 1, GetBubblePosition(x - 1, y));
			}

			// Top left
			if (y - 1 >= 0 && x < GridWidth - 1 && GetBubbleAt((y - 1) * GridWidth + x) == null && (HasAnyNeighbour(x, y - 1) || y - 1 == 0))
			{
				castResults[2].SetData((y - 1) * GridWidth + x, GetBubblePosition(x, y - 1));
			}

			// Bottom right
			if (x < GridWidth - 1
			    && ((y + 1) * GridWidth + x > bubbleList.Count || GetBubbleAt((y + 1) * GridWidth + x) == null)
			    && (HasAnyNeighbour(x, y + 1) || y + 1 == 0))
			{
				// For row-below cells, an index past Count counts as empty without calling
				// GetBubbleAt, so the list is not grown there.
				castResults[3].SetData((y + 1) * GridWidth + x, GetBubblePosition(x, y + 1));
			}

			// Top right
			if (x + 1 < GridWidth && GetBubbleAt(y * GridWidth + (x + 1)) == null && (HasAnyNeighbour(x + 1, y) || y == 0))
			{
				castResults[4].SetData(y * GridWidth + x + 1, GetBubblePosition(x + 1, y));
			}

			// Bottom left
			if (x - 1 >= 0 && y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x - 1) == null && (HasAnyNeighbour(x - 1, y - 1) || y - 1 == 0))
			{
				castResults[5].SetData((y - 1) * GridWidth + x - 1, GetBubblePosition(x - 1, y - 1));
			}

			// Bottom left
			if (x - 1 >= 0
			    && ((y + 1) * GridWidth + (x - 1) > bubbleList.Count || GetBubbleAt((y + 1) * GridWidth + x - 1) == null)
			    && (HasAnyNeighbour(x - 1, y + 1)))
			{
				castResults[6].SetData((y + 1) * GridWidth + x - 1, GetBubblePosition(x - 1, y + 1));
			}

		}
		else
		{
			// case 0 : left side ( NEXT TO RIGHT )
			if (x < GridWidth - 1 && GetBubbleAt(y * GridWidth + x) == null && HasAnyNeighbour(x, y))
			{
				castResults[0].SetData(y * GridWidth + x, GetBubblePosition(x, y));
			}

			// case 1: right side ( NEXT TO LEFT )
			if (x - 1 >= 0 && GetBubbleAt(y * GridWidth + (x - 1)) == null && HasAnyNeighbour(x - 1, y))
			{
				castResults[1].SetData(y * GridWidth + x - 1, GetBubblePosition(x - 1, y));
			}

			// Top left  ( NEXT TO BOTTOM RIGHT )
			if (y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x) == null && HasAnyNeighbour(x, y - 1))
			{
				castResults[2].SetData((y - 1) * GridWidth + x, GetBubblePosition(x, y - 1));
			}

			// Bottom right ( NEXT TO TOP LEFT )
			if (((y + 1) * GridWidth + x > bubbleList.Count || GetBubbleAt((y + 1) * GridWidth + x) == null) && HasAnyNeighbour(x, y + 1))
			{
				castResults[3].SetData((y + 1) * GridWidth + x, GetBubblePosition(x, y + 1));
			}

			// Top right ( NEXT TO BOTTOM LEFT )
			if (x + 1 < GridWidth - 1 && GetBubbleAt(y * GridWidth + (x + 1)) == null && HasAnyNeighbour(x + 1, y))
			{
				castResults[4].SetData(y * GridWidth + x + 1, GetBubblePosition(x + 1, y));
			}

			// Bottom left ( NEXT TO  TOP RIGHT )
			if (x + 1 < GridWidth && y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x + 1) == null && HasAnyNeighbour(x + 1, y - 1))
			{
				castResults[5].SetData((y - 1) * GridWidth + x + 1, GetBubblePosition(x + 1, y - 1));
			}

			// Bottom left ( NEXT TO  TOP RIGHT )
			if (x + 1 < GridWidth
			    && ((y + 1) * GridWidth + (x + 1) > bubbleList.Count || GetBubbleAt((y + 1) * GridWidth + x + 1) == null)
			    && HasAnyNeighbour(x + 1, y + 1))
			{
				castResults[6].SetData((y + 1) * GridWidth + x + 1, GetBubblePosition(x + 1, y + 1));
			}
		}

		// This is the shared array, so its contents are valid only until the next search call.
		return castResults;
	}

	/// <summary>
	/// Probes the same six neighbour offsets as the searches, by row parity, and returns true at
	/// the first occupied one. Checks on the same or the upper row go through GetBubbleAt and may
	/// pad the list.
	/// </summary>
	private bool HasAnyNeighbour(int x, int y)
	{
		// A cell past the list end is empty, so it is no neighbour.
		if (y % 2 == 0)
		{
			// case 0 : left side
			if (x - 1 >= 0 && GetBubbleAt(y * GridWidth + (x - 1)) != null)
			{
				return true;
			}

			// Top left
			if (y - 1 >= 0 && x < GridWidth - 1 && GetBubbleAt((y - 1) * GridWidth + x) != null)
			{
				return true;
			}

			// Bottom right
			if (x < GridWidth - 1
			    && ((y + 1) * GridWidth + x < bubbleList.Count && GetBubbleAt((y + 1) * GridWidth + x) != null))
			{
				return true;
			}

			// Top right
			if (x + 1 < GridWidth && GetBubbleAt(y * GridWidth + (x + 1)) != null)
			{
				return true;
			}

			// Bottom left
			if (x - 1 >= 0 && y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x - 1) != null)
			{
				return true;
			}

			// Bottom left
			if (x - 1 >= 0
			    && ((y + 1) * GridWidth + (x - 1) < bubbleList.Count && GetBubbleAt((y + 1) * GridWidth + x - 1) != null))
			{
				return true;
			}
		}
		else
		{
			// case 0 : left side ( NEXT TO RIGHT )
			if (x - 1 >= 0 && GetBubbleAt(y * GridWidth + (x - 1)) != null)
			{
				return true;
			}

			// Top left  ( NEXT TO BOTTOM RIGHT )
			if (y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x) != null)
			{
				return true;
			}

			// Bottom right ( NEXT TO TOP LEFT )
			if (((y + 1) * GridWidth + x < bubbleList.Count && GetBubbleAt((y + 1) * GridWidth + x) != null))
			{
				return true;
			}

			// Top right ( NEXT TO BOTTOM LEFT )
			if (x + 1 < GridWidth - 1 && GetBubbleAt(y * GridWidth + (x + 1)) != null)
			{
				return true;
			}

			// Bottom left ( NEXT TO  TOP RIGHT )
			if (x + 1 < GridWidth && y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x + 1) != null)
			{
				return true;
			}

			// Bottom left ( NEXT TO  TOP RIGHT )
			if (x + 1 < GridWidth
			    && ((y + 1) * GridWidth + (x + 1) < bubbleList.Count && GetBubbleAt((y + 1) * GridWidth + x + 1) != null)
			    )
			{
				return true;
			}
		}

		// Reached when every probed neighbour is empty or off the grid.
		return false;
	}

	//================================================================================
	// BUBBLE QUADRANT AROUND TARGETTING METHOD
	//================================================================================
	public GridCastResult[] GetAllBubblesAdjacient(Vector3 position, bool includeSelf = false)
	{
		int x, y;
		// GetBubbleCoordinate clamps the column to 0..GridWidth-1, so a point beyond either side
		// maps to an edge column.
		GetBubbleCoordinate(position, out x, out y);

		return GetAllBubblesAdjacient(x, y, includeSelf);
	}

	public GridCastResult[] GetAllBubblesAdjacient(int index, bool includeSelf = false)
	{
		int x = index % GridWidth;
		var y = index / GridWidth;
		return GetAllBubblesAdjacient(x, y, includeSelf);
	}

	public GridCastResult[] GetAllBubblesAdjacient(int x, int y, bool includeSelf = false)
	{
		// reset all array
		for (int i = 0; i < castResults.Length; i++)
		{
			// The reset is required because the array is shared; stale hits from an earlier search
			// would otherwise remain.
			castResults[i].index = -1;
		}

		// Slot 0 is filled only on request and only when the cell itself is occupied.
		if (includeSelf && GetBubbleAt(y*GridWidth + x) != null)
		{
			castResults[0].SetData(y * GridWidth + x, GetBubblePosition(x, y));
		}

		// Fills slots 1 to 6 with occupied neighbours, using the same parity-dependent offsets as
		// GetAllEmptyAvaiablePosition.
		if (y % 2 == 0)
		{
			// case 0 : left side
			if (x - 1 >= 0 && GetBubbleAt(y * GridWidth + (x - 1)) != null)
			{
				castResults[1].SetData(y * GridWidth + x - 1, GetBubblePosition(x - 1, y));
			}

			// Top left
			if (y - 1 >= 0  && x < GridWidth - 1 && GetBubbleAt((y - 1) * GridWidth + x) != null)
			{
				castResults[2].SetData((y - 1) * GridWidth + x, GetBubblePosition(x, y - 1));
			}

			// Bottom right
			if (x < GridWidth - 1 && (y+1) * GridWidth + x < bubbleList.Count && GetBubbleAt((y + 1) * GridWidth + x) != null)
			{
				castResults[3].SetData((y + 1) * GridWidth + x, GetBubblePosition(x, y + 1));
			}

			// Top right
			if (x + 1 < GridWidth  && GetBubbleAt(y * GridWidth + (x + 1)) != null)
			{
				castResults[4].SetData(y * GridWidth + x + 1, GetBubblePosition(x + 1, y));
			}

			// Bottom left
			if (x - 1 >= 0 && y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x - 1) != null)
			{
				castResults[5].SetData((y - 1) * GridWidth + x - 1, GetBubblePosition(x - 1, y - 1));
			}

			// Bottom left
			if (x - 1 >= 0 && (y+1) * GridWidth + (x - 1) < bubbleList.Count && GetBubbleAt((y + 1) * GridWidth + x - 1) != null)
			{
				castResults[6].SetData((y + 1) * GridWidth + x - 1, GetBubblePosition(x - 1, y + 1));
			}

		}
		else
		{
			// case 0 : left side ( NEXT TO RIGHT )
			if (x - 1 >= 0 && GetBubbleAt(y * GridWidth + (x - 1)) != null)
			{
				castResults[1].SetData(y * GridWidth + x - 1, GetBubblePosition(x - 1, y));
			}

			// Top right  ( NEXT TO BOTTOM LEFT )
			if (y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x) != null)
			{
				castResults[2].SetData((y - 1) * GridWidth + x, GetBubblePosition(x, y - 1));
			}

			// Bottom right ( NEXT TO BOTTOM RIGHT )
			if ((y + 1) * GridWidth + x < bubbleList.Count  && GetBubbleAt((y + 1) * GridWidth + x) != null)
			{
				castResults[3].SetData((y + 1) * GridWidth + x, GetBubblePosition(x, y + 1));
			}

			// Top right ( NEXT TO BOTTOM LEFT )
			if (x + 1 < GridWidth - 1 && GetBubbleAt(y * GridWidth + (x + 1)) != null)
			{
				castResults[4].SetData(y * GridWidth + x + 1, GetBubblePosition(x + 1, y));
			}

			// Bottom left ( NEXT TO  TOP LEFT )
			if (x + 1 < GridWidth && y - 1 >= 0 && GetBubbleAt((y - 1) * GridWidth + x + 1) != null)
			{
				castResults[5].SetData((y - 1) * GridWidth + x + 1, GetBubblePosition(x + 1, y - 1));
			}

			// Bottom left ( NEXT TO  TOP LEFT )
			if (x + 1 < GridWidth && (y + 1) * GridWidth + (x + 1) < bubbleList.Count && GetBubbleAt((y + 1) * GridWidth + x + 1) != null)
			{
				castResults[6].SetData((y + 1) * GridWidth + x + 1, GetBubblePosition(x + 1, y + 1));
			}
		}

		return castResults;
	}

	//================================================================================
	// GETTER & HELPER METHODS
	//================================================================================
	public Vector3 GetBubblePosition(int index)
	{
		int x = index % GridWidth;
		int y = index / GridWidth;

		return GetBubblePosition(x, y);
	}

	public Vector3 GetBubblePosition(int x, int y)
	{
		Vector3 bubblePosition = Vector3.zero;
		// For example, with Root at (0, 0), BubbleSize 1 and row distance 0.85, index 13 at
		// GridWidth 10 is (3, 1) and lands at (3.5, -0.85). The z value stays 0 whatever Root's z
		// is.
		bubblePosition.x = Root.position.x + x * BubbleSize;
		// Reads the cached row distance, so this is only meaningful after CacheVariables.
		bubblePosition.y = Root.position.y - y * cache_RowDistance;
		if (y % 2 != 0)
		{
			bubblePosition.x = bubblePosition.x + (0.5f) * BubbleSize;
		}
		return bubblePosition;
	}

	public Vector3 GetBubblePosition(Bubble b)
	{
		// Looks the bubble up by reference with the same linear IndexOf.
		var index = GetBubbleIndex(b);
		int x = index % GridWidth;
		int y = index / GridWidth;

		return GetBubblePosition(x, y);
	}

	//================================================================================

	public void GetBubbleCoordinate(Vector3 position, out int x, out int y)
	{
		// Calculate Coordinate
		var distance = position - this.Root.transform.position;

		// Uses the same conversion as GetNearestAvaiablePosition.
		y = -Mathf.RoundToInt(distance.y * cache_RowDistanceReverse);
		x = 0;

		if (y % 2 != 0)
		{
			distance.x = distance.x - BubbleSize * 0.5f;
		}
		x = Mathf.RoundToInt(distance.x * cache_BubbleSizeReverse);

		// Column is clamped into [0, GridWidth - 1] and row to 0 or more.
		x = x < 0 ? 0 : x >= GridWidth ? GridWidth - 1 : x;
		y = y < 0 ? 0 : y;
	}

	//==============================================================================
	// GAME CONDITION (GAMEOVER / WIN) METHODS
	//==============================================================================
	public bool IsGameOver()
	{
		var count = GetSpecialBubbleCount();
		// True once no special bubble remains anywhere in the list.
		return (count == 0);
	}

	//===============================================================================
	// BUILDER SUBCLASS
	//===============================================================================
	public class Builder
	{
		private BubbleGridMatrix matrix;

		public Builder()
		{
			// Each Builder wraps exactly one matrix, and every setter writes into that same
			// instance.
			this.matrix = new BubbleGridMatrix();
		}

		public BubbleGridMatrix.Builder SetWidth(int width)
		{
			// Must come before SetGameBoundary, which divides by GridWidth - 1.
			matrix.GridWidth = width;
			return this;
		}

		public BubbleGridMatrix.Builder SetGameBoundary(Vector3 topLeft, Vector3 botRight)
		{
			// BubbleSize = boundary width / (GridWidth - 1); for example, width 9 with GridWidth
			// 10 gives size 1, radius 0.5.
			matrix.GameplayArea = new GameBoundary(topLeft, botRight);

			// Calculate width
			matrix.BubbleSize = matrix.GameplayArea.width * 1.0f / (matrix.GridWidth - 1.0f);
			matrix.BubbleRadius = matrix.BubbleSize / 2f;
			matrix.BubblePhysicRadius = matrix.BubbleRadius * Constant.GAME_PHYSIC_RADIUS_RATIO;
			matrix.BubblePhysicSize = matrix.BubbleSize * Constant.GAME_PHYSIC_RADIUS_RATIO;
			return this;
		}

		public BubbleGridMatrix.Builder SetSpriteScale(float staticBoundSize)
		{
			// Needs BubbleSize, so it must follow SetGameBoundary; for example, BubbleSize 1 over
			// a sprite bound of 2 gives scale 0.5.
			float scale = matrix.BubbleSize / staticBoundSize;
			matrix.BubbleScale = Vector3.one * scale;
			return this;
		}

		public BubbleGridMatrix.Builder CountSpecialBird()
		{
			// Counts the list as it is at call time, so it gives a useful MaxSpecialBubble only
			// after the bubbles are placed.
			int count = 0;
			List<Bubble> bList = matrix.bubbleList;
			for (int i = 0; i < bList.Count; i++)
			{
				if (bList[i] != null && bList[i].behaviour.IsSpecial())
				{
					count++;
				}
			}
			matrix.MaxSpecialBubble = count;
			return this;
		}

		public BubbleGridMatrix.Builder SetRoot(Transform root)
		{
			matrix.Root = root;
			return this;
		}

		public BubbleGridMatrix.Builder SetDistanceRatioRow(float ratio)
		{
			matrix.DistanceRatioPerRow = ratio;
			return this;
		}

		public BubbleGridMatrix.Builder SetManager(BubbleGridManager manager)
		{
			matrix.manager = manager;
			return this;
		}

		public BubbleGridMatrix Build()
		{
			// Returns the builder's instance without caching variables; Final must still be
			// called, and the builder keeps modifying the same matrix.
			return matrix;
		}

		public void Final()
		{
			// Must run after SetGameBoundary and SetDistanceRatioRow and before any position or
			// coordinate conversion.
			matrix.CacheVariables();
		}
	}
}
