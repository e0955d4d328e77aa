using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SIS{
	//reacts to almost all IAP actions. Attach this in the scene and modify it to suit your game.
	//you can also add your own methods which fit within the delegates
	public class IAPListener : MonoBehaviour{
		public bool debug;

		static Dictionary<string,int> amounts;

		void OnEnable(){
			IAPManager.inventoryRequestFailedEvent += HandleFailedInventory;
			IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent += HandleFailedPurchase;

			ShopManager.itemSelectedEvent += HandleSelectedItem;
			ShopManager.itemDeselectedEvent += HandleDeselectedItem;
		}

		void OnDisable(){
			IAPManager.inventoryRequestFailedEvent -= HandleFailedInventory;
			IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent -= HandleFailedPurchase;

			ShopManager.itemSelectedEvent -= HandleSelectedItem;
			ShopManager.itemDeselectedEvent -= HandleDeselectedItem;
		}

		//the default event for when an IAP purchase succeeds. You can edit all of these events or add your own in the script especially for your game
		public void HandleSuccessfulPurchase(string id){
			if(debug) Debug.Log("HandleSuccessfulPurchase: " + id);
			IAPItem item = null;
			if(ShopManager.GetInstance())
				item = ShopManager.GetIAPItem(id);
			if(item != null){
				if(item.type == IAPType.nonConsumable || item.type == IAPType.nonConsumableVirtual || item.type == IAPType.subscription) item.Purchased(true);
			}

			switch(id){
				case "com.syravo.angryangler": //this can be found in the inspector
					ShowMessage("Uzi unlocked!"); 
					break;
				case "com.syravo.autumnhare":
					ShowMessage("AK47 unlocked!");
					break;
				case "com.syravo.babystego":
					ShowMessage("M4 unlocked!");
					break;
				case "com.syravo.betabear":
					ShowMessage("M4 unlocked!"); 
					break;
				case "com.syravo.belgiandolphin":
					ShowMessage("Hat unlocked!");
					break;
				case "com.syravo.bouncybeaver":
					ShowMessage("Backpack unlocked!"); 
					break;
				case "com.syravo.britishbulldog":
					ShowMessage("Ammo belt unlocked!");
					break;
				case "com.syravo.buttercow":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.butterfly":
					ShowMessage("bleh");
					break;
				case "com.syravo.charmingsushi":
					ShowMessage("Double XP unlocked!"); 
					break;
				case "com.syravo.chimpy":
					ShowMessage("AK47 unlocked!");
					break;
				case "com.syravo.crestedpenguin":
					ShowMessage("M4 unlocked!"); 
					break;
				case "com.syravo.dapperwalrus":
					ShowMessage("Hat unlocked!");
					break;
				case "com.syravo.dashingdeer":
					ShowMessage("Backpack unlocked!"); 
					break;
				case "com.syravo.devilsheep":
					ShowMessage("Ammo belt unlocked!");
					break;
				case "com.syravo.dragon":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.elvenprincesswarrior":
					ShowMessage("Double XP unlocked!"); 
					break;
				case "com.syravo.eyespy":
					ShowMessage("M4 unlocked!"); 
					break;
				case "com.syravo.floatyotter":
					ShowMessage("Hat unlocked!");
					break;
				case "com.syravo.fluffyowl":
					ShowMessage("Backpack unlocked!"); 
					break;
				case "com.syravo.fox":
					ShowMessage("Ammo belt unlocked!");
					break;
				case "com.syravo.hipster":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.hoppygoat":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.horse":
					ShowMessage("Double XP unlocked!"); 
					break;
				case "com.syravo.metalhead":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.lazylion":
					ShowMessage("M4 unlocked!"); 
					break;
				case "com.syravo.magicram":
					ShowMessage("Hat unlocked!");
					break;
				case "com.syravo.milkysnake":
					ShowMessage("Backpack unlocked!"); 
					break;
				case "com.syravo.moneycat":
					ShowMessage("Ammo belt unlocked!");
					break;
				case "com.syravo.monkeybusiness":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.muddyelephant":
					ShowMessage("Double XP unlocked!"); 
					break;
				case "com.syravo.naptimenarwhal":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.nuttysquirrel":
					ShowMessage("Double XP unlocked!"); 
					break;
				case "com.syravo.orientalkingfisher":
					ShowMessage("M4 unlocked!"); 
					break;
				case "com.syravo.knight":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.ladybird":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.moose":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.oscarthecat":
					ShowMessage("Hat unlocked!");
					break;
				case "com.syravo.olli":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.ppppenguin":
					ShowMessage("Backpack unlocked!");
					break;
				case "com.syravo.panda":
					ShowMessage("Ammo belt unlocked!");
					break;
				case "com.syravo.peachyfluff":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.piggymcpigpig":
					ShowMessage("Double XP unlocked!"); 
					break;
				case "com.syravo.pippy":
					ShowMessage("Double XP unlocked!"); 
					break;
				case "com.syravo.pirateqeen":
					ShowMessage("M4 unlocked!"); 
					break;
				case "com.syravo.unicorn":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.rallyracer":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.redpanda":
					ShowMessage("Hat unlocked!");
					break;
				case "com.syravo.rocketeerrob":
					ShowMessage("Backpack unlocked!"); 
					break;
				case "com.syravo.sadzombie":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.scalylizard":
					ShowMessage("Ammo belt unlocked!");
					break;
				case "com.syravo.shaggysheep":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.surferdude":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.themeatly":
					ShowMessage("Double XP unlocked!"); 
					break;
				case "com.syravo.tofu":
					ShowMessage("Hat unlocked!");
					break;
				case "com.syravo.tinklebell":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.trufflebadger":
					ShowMessage("Backpack unlocked!");
					break;
				case "com.syravo.tumblyturtle":
					ShowMessage("Ammo belt unlocked!");
					break;
				case "com.syravo.vampire":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.winningdog":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.wizenedwizard":
					ShowMessage("Jetpack unlocked!"); 
					break;
				case "com.syravo.wolfy":
					ShowMessage("Double XP unlocked!"); 
					break;
				default:
					break;
			}
		}
		void ShowMessage(string text){
			if(ShopManager.GetInstance())
				ShopManager.ShowMessage(text);
		}

		//triggered when the store fails
		void HandleFailedInventory(string error){
			if(ShopManager.GetInstance())
				ShopManager.ShowMessage(error);
		}

		//triggered when the purchase fails
		void HandleFailedPurchase(string error){
			if(ShopManager.GetInstance())
				ShopManager.ShowMessage(error);
		}


		//event for when an item is selected (clicked/touched) in the store
		void HandleSelectedItem(string id){
			if(debug) Debug.Log("Selected: " + id);
		}

		//event for when an item is deselected in the store
		void HandleDeselectedItem(string id){
			if(debug) Debug.Log("Deselected: " + id);
		}
		
	}

	[System.Serializable]
	public class IAPGroup{
		public string id; //unique ID, can be used in the UI to show it
		public string name; //this is the title of the group
		public List<IAPObject> items = new List<IAPObject>();
	}

	[System.Serializable]
	public class IAPObject{
		public string id; //a unique name of your choice. Case does not matter
		public bool fetch; //if you turn this off, it will not be fetched by the store or the methods. 
		public IAPType type;
		public string title; //this overrides the title used in the store, if blank it will fallback to the store
		public string description; //this overrides the description used in the store. if blank it will fallback to the store
		public string realPrice; //do not change this.
		public List<IAPCurrency> virtualPrice = new List<IAPCurrency>(); //price of unit. Do not edit.
		public Sprite icon; //the icon for the item. See sample for more information;
		public IAPRequirement req = new IAPRequirement();

		public string GetIdentifier(){
			return id;
		}
	}

	[System.Serializable]
	public class IAPCurrency{
		public string name; //unique identifier for the currency
		public int amount; //amount of currency object
	}

	[System.Serializable]
	public class IAPRequirement{
		public string entry;	//field used to determine completions, such as "numberOfSuccesses".
		public int target; //the target that the customer should reach to unlock this item. 0 will ignore this.
		public string labelText; //a label to indicate what they need to do to unlock it, such as "Share 5 times". If left blank, will only show the progress amount
		public string nextId; //optional linked id to show when current item is locked. This will only show one level of linkage (it won't repeat)
	}

	[System.Serializable]
	public class ReviewConfig : ScriptableObject{
		public bool active = true;
		public int counter;
		public double lastCheck;
	}
}
