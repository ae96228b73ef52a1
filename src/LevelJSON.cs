using UnityEngine;

/*
 * Data structure maintaining the information of a level file in json format
 */
[System.Serializable]
public struct LevelJSON
{
	public int colNum;
	public int rowNum;
	/// <summary>
	/// Cell codes listed row by row, rowNum * colNum entries.
	/// </summary>
	public int[] cells;
	public int shots;
	public int[] scores;

	public static LevelJSON FromJSON(string json)
	{
		return JsonUtility.FromJson<LevelJSON>(json);
	}
}
