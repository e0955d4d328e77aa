/*
 * Registers translateToLanguage as the SDK's translation callback, which receives a language name.
 * For "English" it fills every text field of the SDK's current localisation object and swaps in
 * the first passbook badge and geo-consent image when any are assigned. "Finnish" and
 * "Brazillian_Portuguese" leave the object unchanged without logging. Any other name logs a note
 * and a warning. The object is written back to the SDK in every case.
 */
using UnityEngine;
using giftgamingSDK; // Access localisation class

public class SampleLocalisation : MonoBehaviour {
	/// <summary>
	/// Only element 0 of each array is used, and only in the English branch.
	/// </summary>
	public Texture2D[] localPassbookBadges; 
	public Texture2D[] localGeoConsentImages;
	
	void Start () {
		// Let developer know sample is to be modified 
		Debug.Log("giftgaming: Create a copy of this sample to avoid your code being overwritten in future updates!");
		
		// Assign Delegate method to allow SDK to call your functions
		giftgaming.setTranslationCallback(translateToLanguage);
	}
		
	public void translateToLanguage(string language){
		// Get the current localisation
		giftgamingLocalisation localisation = giftgaming.use.ggLocalisation;

		switch(language){
		// Empty branches: these languages keep whatever texts were already present.
		case "Finnish":
				
			break;
		case "Brazillian_Portuguese":
			break;
		case "English":
			Debug.Log("giftgaming Plugin: Using English Localisation");
			// Literal interface strings; \' is an escaped quote and \n breaks the line in the
			// shown text.
			localisation.genders = new string[]{"Male","Female"};
			localisation.ageRanges = new string[]{"Under 13","13 - 17","18 - 30","31 - 45","46 - 60","Over 60"};
			localisation.genderText = "Gender";
			localisation.ageRangeText = "Age Range";
			localisation.yesButtonText = "Yes";
			localisation.noButtonText = "No";
			localisation.savePrefsText = "Save Preferences";
			localisation.closeButtonText = "Close";
			localisation.saveCouponText = "Save for later";
			localisation.brandActionSentence = "HAS GIVEN YOU";
			localisation.specialOfferSentence = " AND SOMETHING FOR LATER ";
			localisation.giftgamingDisclaimer = "Delivered by giftgaming®. Privacy policy: www.giftgaming.com/privacy";
			localisation.ageNotice = "You must be at least 13 years old to save this coupon. T&Cs apply.";
			
			localisation.giftgamingIntro1 = "";
			localisation.giftgamingIntro2 = "giftgaming® delivers FREE powerups and coupons from brands.";
			localisation.giftgamingIntro3 = "In order to get more gifts (and relevant coupons), please confirm your:";
			
			localisation.vaultTitle = "REDEEM ON A BIGGER SCREEN";
			localisation.openStore = "Copy Code & Open Store";
			localisation.vaultStep1 = "On your other device, go to: GGVAULT.COM";
			localisation.vaultStep2 = "Enter Vault Key:";
			localisation.vaultStep3 = "Click \'Unlock Vault\'\n(may reveal a coupon code)";
			localisation.couponCodeCopied = "Coupon code copied.\nOpening store now!";
			localisation.closeCoupon = "Close Coupon";
			
			localisation.isDesktopOnlyMessage = "This coupon or offer can only be redeemed from Desktop.";
			localisation.isDesktopOnlyReason = "This may be because the brand store is not mobile optimised or another unspecified reason.";
			
			// Redeem Now:
			localisation.redeemNow = "Redeem Now";
			localisation.redeemNowTitle = "USE COUPON CODE";
			localisation.redeemNowCouponRequired = "To redeem this coupon:";
			localisation.redeemNowStep1 = "Tap button below";
			localisation.redeemNowStep2 = "Go to checkout";
			localisation.redeemNowStep3 = "Paste coupon code";
			
			localisation.redeemOnBiggerScreen = "Redeem on Bigger Screen"; 
			
			localisation.vaultLoading = "Unlocking the vault... One moment.";
			localisation.couponTermsButton = "Terms & Conditions (Opens browser)";
			
			// Coupon Reminder
			localisation.couponReminderExplanation = "Never forget a coupon again. You must be at least 13 years old to use this feature. This feature requires your location.";
			localisation.couponReminderConsent1 = "By press \'Yes\' you confirm you are at least 13 years old.";
			localisation.couponReminderConsent2 = "giftgaming Privacy Policy";
			
			// Notification Messages
			localisation.ggPrefsSavedTitle = "Preferences Saved";	
			localisation.ggPrefsSavedDescription = "Continue playing to get free coupons!";
			
			localisation.ggClosedWithoutSavingTitle = "Gift Received";	
			
			localisation.ggCouponSavedTitleText = "Saved to giftgaming® Vault";
			localisation.ggCouponSavedDescriptionText = "Received";
			//Save to passbook message
			localisation.redeemLaterFrom = "Redeem coupon later from";

			// Passbook image
			if(localPassbookBadges.Length > 0){
				giftgaming.use.mainSkin.GetStyle("AddToPassbook").normal.background = localPassbookBadges[0];		
			}
			// Geolocation Image
			if(localGeoConsentImages.Length>0){
				giftgaming.use.locationReminderHelp = localGeoConsentImages[0];
			}
			break;
		default:
			Debug.Log("giftgaming Plugin: You're using "+ language+" Localisation which has not yet been translated.");
			Debug.LogWarning("You can provide own translation but giftgaming accepts no responsibility for any translation used within the giftgaming Plugin");
			break;
		}
		
		// Assign localisation values
		giftgaming.use.ggLocalisation = localisation;
	}
}
