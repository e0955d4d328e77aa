// Stands in for the giftgaming SDK: the giftgaming component in a scene (giftgaming.use) with its
// skin, localisation, fix prefab and platform (sent by detectPlatform). The game's callbacks are
// stored and called when the host delivers a gift (HostDeliverGift), when a gift is opened and
// closed, when the vault opens and closes; the translation callback gets the device language.
// An open gift or vault shows a Close button (the localisation's text) that closes it.
using System;
using System.IO;
using UnityEngine;

namespace giftgamingSDK
{
	/// <summary>
	/// Gift, vault and service state lives on the one instance in use, which each Awake replaces,
	/// while the game's callbacks are static fields that outlive any one instance. Deliveries count
	/// only after startGiftService has run on that instance. A new delivery replaces any gift not
	/// yet opened. Only one gift can be open at a time, so openReceivedGift does nothing until
	/// closeGift clears the open one. Closing the preferences gift calls the preferences-saved
	/// callback before the gift-closed one.
	/// </summary>
	[Serializable]
	public class giftgamingLocalisation
	{
		public string[] genders, ageRanges;
		public string genderText, ageRangeText, yesButtonText, noButtonText, savePrefsText, closeButtonText = "Close",
			saveCouponText, brandActionSentence, specialOfferSentence, giftgamingDisclaimer, ageNotice,
			giftgamingIntro1, giftgamingIntro2, giftgamingIntro3, vaultTitle, openStore, vaultStep1, vaultStep2, vaultStep3,
			couponCodeCopied, closeCoupon, isDesktopOnlyMessage, isDesktopOnlyReason, redeemNow, redeemNowTitle,
			redeemNowCouponRequired, redeemNowStep1, redeemNowStep2, redeemNowStep3, redeemOnBiggerScreen, vaultLoading,
			couponTermsButton, couponReminderExplanation, couponReminderConsent1, couponReminderConsent2,
			ggPrefsSavedTitle, ggPrefsSavedDescription, ggClosedWithoutSavingTitle, ggCouponSavedTitleText,
			ggCouponSavedDescriptionText, redeemLaterFrom;
	}

	public class giftgaming : MonoBehaviour
	{
		public static giftgaming use;

		public GUISkin mainSkin;
		public giftgamingLocalisation ggLocalisation = new giftgamingLocalisation();
		public Texture2D locationReminderHelp;
		public GameObject unity5CaptureFixObject;

		[NonSerialized] string platform, receivedGift, openGift;
		[NonSerialized] bool serviceStarted, vaultOpen;
		[NonSerialized] Texture2D powerupIcon;

		static Action<string> giftReady, giftOpened, giftClosed, translation;
		static Action prefsShown, prefsSaved, playerRegistered, vaultOpened, vaultClosed;

		public static void setGiftReadyCallback(Action<string> callback) { giftReady = callback; }
		public static void setGiftOpenedCallback(Action<string> callback) { giftOpened = callback; }
		public static void setGiftClosedCallback(Action<string> callback) { giftClosed = callback; }
		public static void setPrefsShownCallback(Action callback) { prefsShown = callback; }
		public static void setPrefsSavedCallback(Action callback) { prefsSaved = callback; }
		public static void setPlayerRegisteredCallback(Action callback) { playerRegistered = callback; }
		public static void setVaultOpenedCallback(Action callback) { vaultOpened = callback; }
		public static void setVaultClosedCallback(Action callback) { vaultClosed = callback; }

		public static void setTranslationCallback(Action<string> callback)
		{
			translation = callback;
			if (use) use.Translate();
		}

		void Awake()
		{
			use = this;
			if (mainSkin == null) mainSkin = new GUISkin { name = "giftgamingSkin", customStyles = new[] { new GUIStyle("AddToPassbook") } };
			if (translation != null) Translate();
		}

		void Translate()
		{
			if (translation != null) translation(Application.systemLanguage.ToString());
		}

		void detectPlatform(string platformName)
		{
			platform = platformName;
			Debug.Log("giftgaming: running on " + platform);
		}

		public static void startGiftService()
		{
			if (!use || use.serviceStarted) return;
			use.serviceStarted = true;
			Debug.Log("giftgaming: gift service started, player registered");
			if (playerRegistered != null) playerRegistered();
		}

		// Host: the gift service delivers a gift with this code.
		public static void HostDeliverGift(string giftCode)
		{
			if (!use || !use.serviceStarted) return;
			use.receivedGift = giftCode;
			Debug.Log("giftgaming: a gift is ready");
			if (giftReady != null) giftReady(giftCode);
		}

		public static bool isGiftReady() { return use && use.receivedGift != null; }

		public static void openReceivedGift()
		{
			if (!isGiftReady() || use.openGift != null) return;
			string code = use.openGift = use.receivedGift;
			use.receivedGift = null;
			Debug.Log("giftgaming: gift " + code + " opened");
			if (use.unity5CaptureFixObject != null) use.SendMessage("applyUnity5CaptureFix", SendMessageOptions.DontRequireReceiver);
			if (code == "PREFERENCES_GIFT" && prefsShown != null) prefsShown();
			if (giftOpened != null) giftOpened(code);
		}

		public static void closeGift()
		{
			if (!use || use.openGift == null) return;
			string code = use.openGift;
			use.openGift = null;
			Debug.Log("giftgaming: gift " + code + " closed");
			if (use.unity5CaptureFixObject != null) use.SendMessage("removeUnity5CaptureFix", SendMessageOptions.DontRequireReceiver);
			if (code == "PREFERENCES_GIFT" && prefsSaved != null) prefsSaved();
			if (giftClosed != null) giftClosed(code);
		}

		public static void openVault()
		{
			if (!use || use.vaultOpen) return;
			use.vaultOpen = true;
			Debug.Log("giftgaming: vault opened");
			if (vaultOpened != null) vaultOpened();
		}

		public static void closeVault()
		{
			if (!use || !use.vaultOpen) return;
			use.vaultOpen = false;
			Debug.Log("giftgaming: vault closed");
			if (vaultClosed != null) vaultClosed();
		}

		public static void setPowerupIcon(Texture2D icon)
		{
			if (!use) return;
			use.powerupIcon = icon;
			Debug.Log("giftgaming: powerup icon " + (icon != null ? icon.name : "none"));
		}

		public string getCouponCacheTarget()
		{
			return Path.Combine(Path.GetTempPath(), "giftgaming_coupon.pkpass");
		}

		void OnGUI()
		{
			if (openGift == null && !vaultOpen) return;
			if (GUILayout.Button(ggLocalisation.closeButtonText))
			{
				if (openGift != null) closeGift();
				else closeVault();
			}
		}
	}
}
