/*
 * Initialises Unibill in Awake, subscribes to its callbacks and reads the saved coin-doubler flag.
 * BuyThing remembers the character being bought and then starts the purchase. When Unibill reports
 * that the purchase is complete, that character is unlocked, and if its Attributes mark it as
 * isMoneyCat the coin-doubler flag is saved to PlayerPrefs. OnDestroy removes the subscriptions.
 */
using UnityEngine;
using Unibill;

public class UniBillManager : MonoBehaviour 
{
	public bool initialised = false;
	public static UniBillManager instance {get; private set;}
	private GameObject characterCache;
	private static bool coinDoubler;

	void Awake()
	{
		instance = this;

		Unibiller.onBillerReady += HandleInitialise;
		Unibiller.onPurchaseComplete += PurchaseVerified;
		Unibiller.onTransactionsRestored += HandleRestoreTransaction;
		Unibiller.Initialise();

		// A missing key reads as 0, so the doubler starts off; any nonzero value turns it on.
		if(PlayerPrefs.GetInt("coinDoubler") == 0)
		{
			coinDoubler = false;
		}
		else
		{
			coinDoubler = true;
		}
	}

	void Start()
	{
	}

	public void SetUpEvents()
	{
	}

	private void HandleInitialise (UnibillState state){
	}
	
	public void OnDestroy(){
		Unibiller.onBillerReady -= HandleInitialise;
		Unibiller.onPurchaseComplete -= PurchaseVerified;
		Unibiller.onTransactionsRestored -= HandleRestoreTransaction;
	}

	void PurchaseVerified (PurchasableItem obj)
	{
		CharacterSelector.instance.UnlockCharacter(characterCache);

		if(characterCache.GetComponent<Attributes>().isMoneyCat)
		{
			PlayerPrefs.SetInt("coinDoubler", 1);
		}

		characterCache = null;
	}

	public void RestoreTransaction()
	{
		Unibiller.restoreTransactions ();
	}

	public static bool CoinDoubler
	{
		get
		{
			return coinDoubler;
		}
	}

	public void BuyThing(string item, GameObject theCharacter)
	{
		// Only one pending character is held; a second BuyThing before completion replaces it, and
		// PurchaseVerified unlocks whichever was stored last.
		characterCache = theCharacter;
			
		Unibiller.initiatePurchase(item, string.Empty);
	}
	
	private void HandleRestoreTransaction (bool success)
	{
	}

}
