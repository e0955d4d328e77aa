// Stands in for the engine side of Simple IAP System: IAPManager is the store, which is never paid
// (a purchase fails with a message; only the tests can raise a success), DBManager keeps the funds
// in memory and reports changes, ShopManager holds the shop's items and shows its messages, and
// IAPItem is one item in the shop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
	public enum IAPType { consumable, nonConsumable, subscription, consumableVirtual, nonConsumableVirtual }

	public class IAPManager : MonoBehaviour
	{
		static IAPManager instance;

		public static event Action<string> inventoryRequestFailedEvent;
		public static event Action<string> purchaseFailedEvent;

		// Raised by a paid purchase; only the tests can invoke it.
		internal static Action<string> purchaseSucceeded;
		public static event Action<string> purchaseSucceededEvent
		{
			add { purchaseSucceeded += value; }
			remove { purchaseSucceeded -= value; }
		}

		void Awake() { instance = this; }

		public static IAPManager GetInstance() { return instance; }

		public static void PurchaseProduct(string productId)
		{
			if (!instance)
			{
				if (inventoryRequestFailedEvent != null) inventoryRequestFailedEvent("The store is not available.");
				return;
			}
			Debug.Log("Store: buying " + productId + "... the purchase was not paid");
			if (purchaseFailedEvent != null) purchaseFailedEvent("Purchase of " + productId + " was not paid.");
		}
	}

	public class DBManager : MonoBehaviour
	{
		static DBManager instance;
		[NonSerialized] Dictionary<string, int> funds;

		public static event Action updatedDataEvent;

		void Awake() { instance = this; }

		public static DBManager GetInstance() { return instance; }

		public static int GetFunds(string currency)
		{
			int amount;
			return instance && instance.funds != null && instance.funds.TryGetValue(currency, out amount) ? amount : 0;
		}

		public static void IncreaseFunds(string currency, int amount)
		{
			if (!instance) return;
			int had = GetFunds(currency);
			if (instance.funds == null) instance.funds = new Dictionary<string, int>();
			instance.funds[currency] = had + amount;
			Debug.Log("Funds: " + currency + " " + instance.funds[currency]);
			if (updatedDataEvent != null) updatedDataEvent();
		}
	}

	public class ShopManager : MonoBehaviour
	{
		static ShopManager instance;

		public static event Action<string> itemSelectedEvent;
		public static event Action<string> itemDeselectedEvent;

		void Awake() { instance = this; }

		public static ShopManager GetInstance() { return instance; }

		// The shop's items are the IAPItems below it.
		public static IAPItem GetIAPItem(string id)
		{
			if (!instance) return null;
			foreach (IAPItem item in instance.GetComponentsInChildren<IAPItem>(true))
				if (item.productId == id) return item;
			return null;
		}

		public static void ShowMessage(string text)
		{
			Debug.Log("Shop: " + text);
		}

		internal static void Selected(string id, bool selected)
		{
			if (selected) { if (itemSelectedEvent != null) itemSelectedEvent(id); }
			else if (itemDeselectedEvent != null) itemDeselectedEvent(id);
		}
	}

	public class IAPItem : MonoBehaviour
	{
		public string productId;
		public IAPType type;
		public bool purchased { get; private set; }
		public bool selected { get; private set; }

		public void Purchased(bool state)
		{
			purchased = state;
			Debug.Log("Shop: " + productId + (state ? " owned" : " for sale"));
		}

		// The player touches the item (true) or another one (false).
		public void IsSelected(bool state)
		{
			if (selected == state) return;
			selected = state;
			ShopManager.Selected(productId, state);
		}
	}
}
