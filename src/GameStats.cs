/*
 * Plain serializable record of one game's counters and play time; each new instance numbers itself
 * one past Stats.TotalGamesPlayed.
 */
using UnityEngine;

[System.Serializable]
public class GameStats {

	public int score;
	public int coinsCollected;
	public int noOfJumps;
	public int noOfLongJumps;
	public int noOfBounces;
	public int noOfBounceBonuses;
	public int highestCombo;
	public int gameNo;
	public float gameTime;

	public GameStats()
	{
		gameNo = Stats.TotalGamesPlayed + 1;
	}

}
