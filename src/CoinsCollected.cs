/*
 * Keeps the coin total in a static field saved to PlayerPrefs and exposes the price of a character
 * unlock.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinsCollected : MonoBehaviour {
	public int coinsToUnlockChar;
	public float timeBetweenTicks;
	public int coinsPerTick;
	public float flashTime;
	public Text[] displayTexts;
	public Image backgroundImage;
	bool unlockCache;
	static int count;
	public delegate void CoinsCollectedEvent ();
	public static event CoinsCollectedEvent e_MenuCoinTick;
	public static CoinsCollected instance = null;
	public static int Count {
		get {
			return count;
		}
	}
	/// <summary>
	/// The unlock price is halved with integer division once the premium character is owned: 25
	/// becomes 12.
	/// </summary>
	public static int CoinsNeeded {
		get {
			if (!CharacterSelector.PremiumCharacterPurchased) {
				if (instance == null) {
					return FindObjectOfType<CoinsCollected> ().coinsToUnlockChar;
				} else {
					return instance.coinsToUnlockChar;
				}
			} else {
				return instance.coinsToUnlockChar / 2;
			}
		}
	}
	// Use this for initialization
	void Awake () {
		instance = this;
		count = PlayerPrefs.GetInt ("coinsCollected");
	}
	void OnEnable () {
		if (count >= CoinsNeeded) {
			UnlockReady ();
		}
	}

	/// <summary>
	/// Positive amounts are counted up in ticks by a coroutine; zero or negative amounts apply and
	/// save at once.
	/// </summary>
	public static void Add (int newCoins) {
		if (newCoins > 0) {
			instance.StartCoroutine (instance.AddRoutine (newCoins));
		} else {
			count += newCoins;
			PlayerPrefs.SetInt ("coinsCollected", CoinsCollected.count);
		}
	}
	
	void UnlockReady () {
		StartCoroutine (ReadyRoutine ());
	}

	/// <summary>
	/// While coins cover the unlock price, fades the background from white to clear over one
	/// second, then pauses two seconds and repeats.
	/// </summary>
	IEnumerator ReadyRoutine () {
		while (count >= CoinsNeeded) {
			float timer = 0;
			while (timer <= 1f) {
				backgroundImage.color = Color.Lerp (Color.white, Color.clear, timer / 1f) ;
				timer += Time.deltaTime;
				yield return null;
			}
			backgroundImage.color = Color.clear;
			yield return new WaitForSeconds (2f);
		}
	}
	/// <summary>
	/// Adds coinsPerTick per tick, raising e_MenuCoinTick each time: 25 coins at 10 per tick add
	/// 10, 10 and 5. The total is saved only after the last tick.
	/// </summary>
	IEnumerator AddRoutine (int amount) {
		float ticks = amount / coinsPerTick;
		int noOfTicks = ticks == (int)ticks ? (int)ticks : (int)ticks + 1;
		int leftToAdd = amount;
		while (leftToAdd > 0) {
			if (leftToAdd > coinsPerTick) {
				leftToAdd -= coinsPerTick;
				count += coinsPerTick;
			} else {
				count += leftToAdd;
				leftToAdd = 0;
			}
			if (e_MenuCoinTick != null) {
				e_MenuCoinTick ();
			}
			yield return new WaitForSeconds (timeBetweenTicks);
		}
		PlayerPrefs.SetInt ("coinsCollected", CoinsCollected.count);
	}
}
