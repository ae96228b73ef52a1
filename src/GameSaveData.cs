/*
 * Holds per-level progress as an array of GameLevelState, each with a score and a lock or star
 * state code. A new save starts with every level locked, and highestLevel scans from the end for
 * the last unlocked entry. Unity serialization stores levelStates, score and state, but not
 * levelNumb.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameSaveData {
	[SerializeField] private GameLevelState[] levelStates;

	/// <summary>
	/// Creates the given number of level entries, all locked with score 0.
	/// </summary>
	public GameSaveData(int level){
		levelStates = new GameLevelState [level];
		for (int i = 0; i < levelStates.Length; i++) {
			levelStates [i] = new GameLevelState();
		}
	}
	public GameLevelState[] Levels {
		get{ return levelStates; }
	}
	public void SetLevel(GameLevelState[] levels){
		levelStates = levels;
	}
	public int levelCount {
		get {
			return levelStates.Length;
		}
	}
	/// <summary>
	/// Scans backwards and returns levelNumb of the highest-index unlocked entry, so [unlocked,
	/// unlocked, locked] gives entry 1's levelNumb. When every entry is locked, or there are none,
	/// it gives 0.
	/// </summary>
	public int highestLevel {
		get {
			int highest = 0;
			for (int i = levelStates.Length-1; i >=0 ; i--) {
				if (!levelStates [i].isLock) {
					return levelStates [i].levelNumb;
				}
			}
			return highest;
		}
	}
}
[System.Serializable]
public class GameLevelState{
	public const int STATE_LOCK = 0;
	public const int STATE_UNLOCK = 1;
	public const int STATE_UNLOCK_0 = 2;
	public const int STATE_UNLOCK_1 = 3;
	public const int STATE_UNLOCK_2 = 4;
	public const int STATE_UNLOCK_3 = 5;
	/// <summary>
	/// Skipped by serialization, so a loaded state holds 0 here until something assigns it.
	/// </summary>
	[NonSerialized]
	public int levelNumb;
	public int score;
	public int state;

	public GameLevelState(){
		score = 0;
		state = (int)GameLevelState.STATE_LOCK;
	}
	public void Unlock(){
		state = STATE_UNLOCK;
	}
	/// <summary>
	/// Stars 0 to 3 map to STATE_UNLOCK_0 to STATE_UNLOCK_3, and any other value leaves state
	/// unchanged.
	/// </summary>
	public void SetStar(int star){
		switch (star) {
		case 0:
			state = (int)STATE_UNLOCK_0;
			break;
		case 1: state = STATE_UNLOCK_1;
			break;
		case 2:state = STATE_UNLOCK_2;
			break;
		case 3:
			state = STATE_UNLOCK_3;
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Only STATE_LOCK counts as locked, so every star state reads as unlocked.
	/// </summary>
	public bool isLock {
		get{ return state == STATE_LOCK; }
	}
}
