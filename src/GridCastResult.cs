using UnityEngine;

/* Data structure maintaining the result of array search around a
 * bubble in BubbleGridMatrix
 */
public class GridCastResult
{
	/// <summary>
	/// An index of -1 marks an empty slot.
	/// </summary>
	public int index;
	public Vector3 pos;

	public GridCastResult(int index, Vector3 pos)
	{
		this.index = index;
		this.pos = pos;
	}

	public bool isValid
	{
		get
		{
			return index != -1;
		}
	}

	public void SetData(int index, Vector3 pos)
	{
		this.index = index;
		this.pos = pos;
	}
}
