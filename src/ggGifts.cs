/*
 * The game's hook into the giftgaming SDK. Awake makes this the scene's instance and registers the
 * gift callbacks; Start starts the gift service. isReady is true while the SDK holds a received
 * gift, and OpenGift opens it. Opening a gift prepares the menu's vault instructions; Showing is
 * true while the gift is open, and e_giftClosed is raised when it closes.
 */
using UnityEngine;
using giftgamingSDK;

public class ggGifts : MonoBehaviour {

	public static ggGifts use;

	public delegate void GiftEvent();
	public static event GiftEvent e_giftClosed;

	public static bool isReady {
		get { return giftgaming.isGiftReady(); }
	}

	public static bool Showing { get; private set; }

	void Awake() {
		use = this;
		Showing = false;
		giftgaming.setGiftOpenedCallback(GiftOpened);
		giftgaming.setGiftClosedCallback(GiftClosed);
	}

	void Start() {
		giftgaming.startGiftService();
	}

	public void OpenGift() {
		giftgaming.openReceivedGift();
	}

	void GiftOpened(string giftCode) {
		Showing = true;
		if(NewGUI.instance != null) NewGUI.instance.PrepareVaultInstructions();
	}

	void GiftClosed(string giftCode) {
		Showing = false;
		if(e_giftClosed != null) e_giftClosed();
	}
}
