/*
 * Registers eight giftgaming callbacks and then starts the gift service once. OnGUI draws a Vault
 * button every frame and, while a gift is ready, an icon button in the bottom-right corner that
 * opens it. The callbacks mostly log; the preferences and gift-opened ones set the powerup icon
 * shown by the SDK.
 */
using UnityEngine;
using giftgamingSDK; // Access the giftgaming SDK

public class SampleGifts : MonoBehaviour {
	public Texture2D sampleGiftIcon; // A Gift Icon Texture for the sample
	public Texture2D[] powerupIcons; // Drag your powerup textures in here.
	
	void Start () {
		// Create a copy of this sample to modify!
		Debug.Log("giftgaming: You are using the SampleGifts script. Please create a copy of it to avoid losing changes in future updates.");
		
		// Assign Delegate functions which are overridable in your script
		giftgaming.setGiftReadyCallback(giftReady);
		// All callbacks are assigned before startGiftService below, so they are in place when the
		// service begins delivering gifts.
		giftgaming.setGiftOpenedCallback(giftOpened);
		giftgaming.setGiftClosedCallback(giftClosed);
		giftgaming.setPrefsShownCallback(preferencesShown);
		giftgaming.setPrefsSavedCallback(preferencesSaved);
		giftgaming.setPlayerRegisteredCallback(playerRegistered);
		giftgaming.setVaultOpenedCallback(vaultOpened);
		giftgaming.setVaultClosedCallback(vaultClosed);
		
		// Start giftgaming sending gifts to your game. 
		// Only call this method once!
		giftgaming.startGiftService();
	}
	
	void OnGUI(){
		// Set on every OnGUI pass so that both buttons drawn below use the SDK's skin.
		GUI.skin = giftgaming.use.mainSkin;
		
		// Example - Open the giftgaming Vault
		if(GUILayout.Button("giftgaming® Vault")){
			// Checked every frame; GUILayout.Button returns true only on the frame it is clicked.
			giftgaming.openVault();
		}
		
		// Example - If a gift is ready show the User !
		if(giftgaming.isGiftReady()){
			// GUI Button to open Gift
			// Create a new Rect to hold Button Size Position data
			Rect position = new Rect(Screen.width-100, Screen.height-100, 100, 100);
			// Create a button at the specified position and against the Texture specified.
			if(GUI.Button(position, sampleGiftIcon)){
				// Open a Gift if the button is clicked
				giftgaming.openReceivedGift();
			}
		}
	}
	
	/// <summary>
	/// Indexes powerupIcons[0], so at least one texture must be assigned in the inspector or this
	/// throws an out-of-range exception.
	/// </summary>
	public void preferencesShown(){
		Debug.Log ("giftgaming: Now showing Preferences");
		
		// Example - Icon to show in preferences. Make sure you give all users this icon in the Gift Close response
		giftgaming.setPowerupIcon(powerupIcons[0]);
	}
	
	public void preferencesSaved(){
		Debug.Log ("giftgaming: Preferences saved");
		
		// Give a sweet zapper? or unlock your iap that gives user a sweet zapper
	}
	
	public void playerRegistered(){
		Debug.Log("giftgaming: Player registered successfully");
		
		// Save player token in PlayerPrefs or Cloud for users of your app
	}
	
	public void giftReady(string giftCode){
		Debug.Log("giftgaming: Gift Ready");
		
	}
	
	public void giftOpened(string giftCode){
		// Change the powerup buttons so that users know they own a powerup from gift
		switch(giftCode){
			case "SWEET_ZAPPER":
			// Give your User a Sweet Zapper powerup / unlock IAP etc
			// Call setPowerupIcon afterwards to let users know they have a sweet zapper in the inventory.
			giftgaming.setPowerupIcon(powerupIcons[0]);
			break;
			
		}
	}
	
	public void giftClosed(string giftCode){
		switch(giftCode){
			// "PREFERENCES_GIFT" falls through to the sweet zapper branch, so both codes grant the
			// same reward.
			case "PREFERENCES_GIFT":
			case "SWEET_ZAPPER":
			Debug.Log("Adding sweet zapper");
			// Give User sweet zapper / unlock IAP
			// Save data relevant to sweet zapper/unlock IAP
			break;
		}
	}
	
	/// <summary>
	/// Only logs; nothing here stops play.
	/// </summary>
	public void vaultOpened(){
		// Stop users from playing game due to vault being open
		Debug.Log ("giftgaming Vault opened");
	}
	
	public void vaultClosed(){
		// Continue users playing game
		Debug.Log("giftgaming Vault closed");
	}
}
