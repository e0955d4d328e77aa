/*
 * Keeps lifetime play counters in static fields, loaded from PlayerPrefs in Awake and written back
 * when the application quits, plus a per-game GameStats record that is replaced at every game
 * start. Events raised by the jump, collectible, combo and game controllers drive the handlers
 * below. Each handler bumps a lifetime total and the current record, and some re-raise this
 * class's own sound and coin events. When the player hits a hazard outside the tutorial, the
 * current record is packed into a "gameOver" Unity Analytics custom event. After that, the play
 * timer is folded into the total time played.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class Stats : MonoBehaviour {
	/// <summary>
	/// Raised from the handlers below so that other components can react without subscribing to the
	/// gameplay sources themselves.
	/// </summary>
	public static event StatsEvent e_CritterSound, e_normalCoin, e_bonusCoin;
	public delegate void StatsEvent();

	public static Stats instance { get; private set; }

	/// <summary>
	/// Static, so every Stats instance shares the same lifetime totals; PlayerPrefs returns 0 for a
	/// missing key, so the first run starts every total at zero.
	/// </summary>
	private static int totalJumps = 0,
	totalLongJumps = 0,
	totalGamesPlayed = 0,
	totalCoinsCollected = 0,
	totalBalloonBonus = 0,
	highestCombo = 0;
	
	private static float totalTimePlayed = 0;

	public static int TotalJumps { get { return totalJumps; } }
	public static float TotalTimePlayed { get { return totalTimePlayed; } }
	public static int TotalCoinsCollected { get { return totalCoinsCollected; } }
	public static int TotalGamesPlayed { get { return totalGamesPlayed; } }
	public static int TotalLongJumps { get { return totalLongJumps; } }
	public static int TotalBalloonBonus { get { return totalBalloonBonus; } }
	public static int HighestCombo { get { return highestCombo; } }

	/// <summary>
	/// Counts seconds spent in the Gameplay state since the last hazard collision and is emptied into
	/// totalTimePlayed in HandleDeath.
	/// </summary>
	private float gameTimer;

    private GameStats currentStats;

	private GameController.State stateCache;

	void Awake()
	{
		// Whichever Stats ran Awake last becomes the shared instance.
		instance = this;

		CubeController.e_Jump += HandleJump;
		Collectible.e_Collected += HandleCollected;
		ComboSystem.e_LongJump += HandleLongJump;

		GameController.e_StartGame += HandleStartGame;
		CubeController.e_HazardCollision += HandleDeath;
		CubeController.e_StunHazardLoon += HandleLoonStun;
		ComboSystem.e_BounceBonus += HandleBalloonBonus;

		// These loads happen in Awake, before any handler can add to the totals, so saved counts
		// are not overwritten by a fresh zero.
		totalJumps = PlayerPrefs.GetInt("totalJumps");
		totalTimePlayed = PlayerPrefs.GetFloat("totalTimePlayed");
		totalCoinsCollected = PlayerPrefs.GetInt("totalCoinsCollected");
		totalGamesPlayed = PlayerPrefs.GetInt("totalGamesPlayed");
		totalLongJumps = PlayerPrefs.GetInt("totalLongJumps");
		totalBalloonBonus = PlayerPrefs.GetInt("totalBalloonBonus");
		highestCombo = PlayerPrefs.GetInt("highestCombo");
	}

	void OnDestroy()
	{
		CubeController.e_Jump -= HandleJump;
		Collectible.e_Collected -= HandleCollected;
		ComboSystem.e_LongJump -= HandleLongJump;

		GameController.e_StartGame -= HandleStartGame;
		CubeController.e_HazardCollision -= HandleDeath;
		CubeController.e_StunHazardLoon -= HandleLoonStun;
		ComboSystem.e_BounceBonus -= HandleBalloonBonus;
	}

	void OnApplicationQuit()
	{
		// In Stats, totals are written to PlayerPrefs only here, so a session's counts are saved
		// when the application quits.
		PlayerPrefs.SetInt("totalJumps", totalJumps);
		PlayerPrefs.SetFloat("totalTimePlayed", totalTimePlayed);
		PlayerPrefs.SetInt("totalCoinsCollected", totalCoinsCollected);
		PlayerPrefs.SetInt("totalGamesPlayed", totalGamesPlayed);
		PlayerPrefs.SetInt("totalLongJumps", totalLongJumps);
		PlayerPrefs.SetInt("totalBalloonBonus", totalBalloonBonus);
		PlayerPrefs.SetInt("highestCombo", highestCombo);
	}

	void HandleStartGame ()
	{
        // currentStats stays null until the first game starts, which is why the handlers check it
        // before counting.
        currentStats = new GameStats();
	}

	void Update()
	{
		// Time accrues only in the Gameplay state; for example, 60 frames at 0.0167 s each add about 1
		// s.
		if(GameController.CurrentState == GameController.State.Gameplay)
		{
			gameTimer += Time.deltaTime;

            if (currentStats != null)
            {
                currentStats.gameTime += Time.deltaTime;
            }
		}
	}

	public static int numberOfGames = 0;

	public List<Objective> objective = new List<Objective> ();

	void HandleJump ()
	{
        if (currentStats != null)
        {
            currentStats.noOfJumps++;
        }

		totalJumps++;
	}

	void HandleCollected (Vector3 arg)
	{
        if (currentStats != null)
        {
            currentStats.coinsCollected++;
        }

		if (e_normalCoin != null) { e_normalCoin (); }

		totalCoinsCollected++;
	}

	/// <summary>
	/// Keeps a running maximum: with 5 stored, a combo of 7 raises it to 7, and a later 3 leaves it
	/// at 7; the current game's record keeps its own.
	/// </summary>
	public void SendHighestCombo (int combo)
	{
		if(combo > highestCombo)
		{
			highestCombo = combo;
		}
		if(currentStats != null && combo > currentStats.highestCombo) currentStats.highestCombo = combo;
	}

	void HandleLoonStun (){

		if (e_CritterSound != null) { e_CritterSound (); }
		if (e_CritterSound != null) { e_CritterSound (); }

        if (currentStats != null)
        {
            currentStats.noOfBounces++;
        }
	}


	/// <summary>
	/// Reads the per-game record set up by HandleStartGame to fill the analytics event.
	/// </summary>
	public void HandleDeath ()
	{
		if(GameController.CurrentState != GameController.State.Tutorial)
		{
			Dictionary <string, object> eventData = new Dictionary <string, object>();
			eventData.Add ("score", Score.CurrentScore);
			eventData.Add ("coins collected", currentStats.coinsCollected);
			eventData.Add ("no of jumps", currentStats.noOfJumps);
			eventData.Add ("no of long jumps", currentStats.noOfLongJumps);
			eventData.Add ("no of bounce bonuses", currentStats.noOfBounceBonuses);
			eventData.Add ("highest combo", currentStats.highestCombo);
			// Cast to int truncates, so 42.9 s is reported as 42.
			eventData.Add ("game time", (int) currentStats.gameTime);
			eventData.Add ("character", CharacterSelector.instance.GetSelectedCharacter().name);
			eventData.Add ("sound on", Settings.SoundOn);
			eventData.Add ("game no", currentStats.gameNo);

			UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent (
			"gameOver", eventData); 
		}

		// Runs in the tutorial too, so tutorial time and games are also added to the lifetime
		// totals.
		totalTimePlayed += gameTimer;
		gameTimer = 0;
		totalGamesPlayed++;
	}

	void HandleLongJump (int arg)
	{
		totalLongJumps++;

        if (currentStats != null)
        {
            currentStats.noOfLongJumps++;
        }

		// A long jump raises both the critter sound and the bonus coin events, in that order.
		if (e_CritterSound != null) { e_CritterSound (); }
		if (e_bonusCoin != null) { e_bonusCoin (); }
	}

	void HandleBalloonBonus (int no)
	{
		totalBalloonBonus++;

        if (currentStats != null)
        {
            currentStats.noOfBounceBonuses++;
        }

		if (e_CritterSound != null) { e_CritterSound (); }
		if (e_bonusCoin != null) { e_bonusCoin (); }
	}

    public GameStats GetCurrentStats()
    {
        return currentStats;
    }

    public float GetCurrentGameTime()
    {
        // Before the first game starts there is no record, so 0 is returned.
        if (currentStats != null)
        {
            return currentStats.gameTime;
        }

        return 0.0f;
    }
}
