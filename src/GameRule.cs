/*
 * Holds one level's star thresholds and shot limit and scores a sweep by its size. The thresholds
 * and shot limit are zero until SetData runs.
 */
using UnityEngine;

public class GameRule
{
	private int oneStar, twoStar, threeStar;
	private int shotLimit;
	private int scorePerRemainingBubble;

	public int starMeter_one { get { return oneStar; } }

	public int starMeter_two { get { return twoStar; } }

	public int starMeter_three { get { return threeStar; } }

	public int ShotLimit { get { return shotLimit; } }

	/// <summary>
	/// Fewer than 3 bubbles score nothing. For example, 3 bubbles score 190, 5 score 400 and 7
	/// score 650.
	/// </summary>
	public int GetSweepScore (int sweepCount)
	{
		if (sweepCount >= 7)
		{
			return 230 + 60 * sweepCount;
		} else if (sweepCount >= 5)
		{
			return 150 + 50 * sweepCount;
		} else if (sweepCount >= 3)
		{
			return 70 + 40 * sweepCount;
		} else
		{
			return 0;
		}
	}

	/// <summary>
	/// Expects ascending thresholds. A score equal to a threshold earns that star.
	/// </summary>
	public int GetStarCount (int score)
	{
		if (score < oneStar)
			return 0;
		else if (score < twoStar)
			return 1;
		else if (score < threeStar)
			return 2;
		else return 3;
	}

	public int ScorePerRemainingBubble { get { return scorePerRemainingBubble; } }

	public void SetData (int oneStar, int twoStar, int threeStar, int shotLimit)
	{
		// A fixed value that UpdateEndBallScore multiplies by the number of unused shots.
		scorePerRemainingBubble = 350;
		this.oneStar = oneStar;
		this.twoStar = twoStar;
		this.threeStar = threeStar;
		this.shotLimit = shotLimit;
	}
}
