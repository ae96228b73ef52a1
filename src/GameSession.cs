/*
 * Tracks one level attempt: its number, shots left and score, with scoring handed to a GameRule.
 * StartSession must run first; it loads thresholds and shots from the level data and resets the
 * score. EndSession stores the score and stars and unlocks the next level, but only on a win.
 */
using UnityEngine;

public class GameSession
{
	private int level;
	private int shotCount;

	private GameRule rule;

	public GameSession ()
	{
		rule = new GameRule ();
	}

	public int Level { get { return level; } }

	public int ShotCount { get { return shotCount; } }

    public GameRule Rule { get { return rule; } }

    /// <summary>
    /// Never goes below zero.
    /// </summary>
    public void ReduceShot ()
	{
		if (shotCount > 0)
		{
			shotCount--;
		}
	}

	public int GetStarCount ()
	{
		return rule.GetStarCount (score);
	}

	public void UpdateScore (int sweepCount)
	{
		score += rule.GetSweepScore (sweepCount);
	}

	public void UpdateEndBallScore (int endBall)
	{
		score += endBall * rule.ScorePerRemainingBubble;
	}

	private int score;

	public int Score { get { return score; } }

	public void EndSession (bool isWin = false)
	{
		if (isWin)
		{
			LocalProfile profile = ProfileSystem.localProfile;
			profile.SetScore (level, score, GetStarCount ());
			profile.UnlockNextLevel (level);
			profile.SaveProfile ();
		}
	}

	public void StartSession (LevelJSON gameLevel, int level)
	{
		this.level = level;
		// scores[0..2] become the one-, two- and three-star thresholds.
		rule.SetData (gameLevel.scores [0], gameLevel.scores [1], gameLevel.scores [2], gameLevel.shots);
		score = 0;
		shotCount = gameLevel.shots;
	}
}
