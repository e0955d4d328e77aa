// Stands in for the Unibill store plugin: Initialise reports the store ready, a purchase is never
// paid here (it prints so and completes nothing), and restoring finds nothing to restore. The
// completion event can be raised only by code that sees this assembly's internals: the tests.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Unibill;

[assembly: InternalsVisibleTo("Tests")]

namespace Unibill
{
	public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

	public class PurchasableItem
	{
		public string Id { get; private set; }
		internal PurchasableItem(string id) { Id = id; }
	}
}

public static class Unibiller
{
	static bool ready;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;

	// Raised by a paid purchase; only the tests can invoke it.
	internal static Action<PurchasableItem> purchaseComplete;
	public static event Action<PurchasableItem> onPurchaseComplete
	{
		add { purchaseComplete += value; }
		remove { purchaseComplete -= value; }
	}

	public static void Initialise()
	{
		ready = true;
		Debug.Log("Store: ready");
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		if (!ready) { Debug.Log("Store: not initialised, cannot buy " + purchasableId); return; }
		Debug.Log("Store: buying " + purchasableId + "... the purchase was not paid");
	}

	public static void restoreTransactions()
	{
		if (!ready) { Debug.Log("Store: not initialised, cannot restore"); return; }
		Debug.Log("Store: no purchases to restore");
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}
}
