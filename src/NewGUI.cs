/*
 * Drives the game's screen-space UI by switching between screen groups keyed by a State enum: the
 * group for the current state is turned on and every other group is turned off, and MainMenu picks
 * a portrait or landscape variant. Static fields and events let other components read GUI state
 * and react to button presses without holding a reference, but static SetState relies on the
 * instance set in Awake. Awake must run first: it subscribes to outside events, caches the canvas
 * and scaler, builds the state table and enters Logo. Each frame Update rechecks orientation and,
 * on the main menu, eases notification panels into view. Coroutines drive icon pops, floating
 * text, the pause button animation and a highlight mode that disables other buttons until a click.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class NewGUI : MonoBehaviour {

	/// <summary>
	/// Parameterless signature shared by all the static events below; each event is raised only
	/// after a null check, so raising one with no subscribers does nothing.
	/// </summary>
	public delegate void GUIEvent();
	public static event GUIEvent e_Play;
	public static event GUIEvent e_SubMenu;
	public static event GUIEvent e_MainMenu;
	public static event GUIEvent e_Paused;
	public static event GUIEvent e_unPaused;
	public static event GUIEvent e_achievementsButton;
	public static event GUIEvent e_leaderboardsButton;
	public static event GUIEvent e_replayButton;
	public static event GUIEvent e_iconPop;

	/// <summary>
	/// Each value is mapped to one screen GameObject in Awake, and SetState shows exactly that one.
	/// </summary>
	public enum State
	{
		MainMenu,
		Gameplay,
		Pause,
		CharacterSelect,
		CharacterUnlock,
		GiftAnimation,
		ObjectiveCharacterAnimation,
		ObjectiveScreen,
		Logo,
		Credits
	};

	/// <summary>
	/// Assigned in Awake; static SetState dereferences it, so calling SetState before Awake has run
	/// throws a NullReferenceException.
	/// </summary>
	public static NewGUI instance =null;
	static int selectedSubMenu;
	public static int SelectedSubMenu { get { return selectedSubMenu; } }
	static ScreenOrientation orientation;
	public static ScreenOrientation Orientation { get { return orientation; } }
	static bool portraitMode;
	public static bool PortraitMode { get { return portraitMode; } }
	static bool animating;
	public static bool Animating { get { return animating; } }
	/// <summary>
	/// Set to true at the moment of pausing, but cleared only one frame after unpausing by
	/// UnpauseDelay.
	/// </summary>
	public static bool isPaused;
	public static bool IsPaused { get { return isPaused; } }
	static bool pauseButtonDown;
	public static bool PauseButtonDown { get { return pauseButtonDown; } }
	
	//references to all the main sections of the gui for easy switching
	public GameObject mainMenuObject;
	public GameObject portraitMainMenuObject;
	public GameObject gameplayObject;
	public GameObject pauseObject;
	public GameObject characterSelectObject;
	public GameObject characterUnlockObject;
	public static bool menuUnlocked;
	public GameObject giftAnimationObject;
	public GameObject objectiveCharacterObject;
	public GameObject objectiveScreenObject;
	public GameObject logoObject;
	public GameObject creditsObject;

	/// <summary>
	/// Multiplied by Time.deltaTime to give a per-frame Lerp fraction; with 5 at 60 fps each frame
	/// closes about 8% of the remaining distance, so panels ease in rather than moving at a
	/// constant speed.
	/// </summary>
	public float notificationAnimateSpeed;
	/// <summary>
	/// Passed to CharacterSelectButton.SplitAll by SetCoinsCollectedTexts, which picks the active
	/// or inactive value depending on whether enough coins have been collected.
	/// </summary>
	public float activeCharacterSelectSplit;
	public float inactiveCharacterSelectSplit;

	public Text[] coinsCollectedTexts;
	public Text[] highestComboTexts;
	/// <summary>
	/// These three arrays are walked together using giftRects.Length, so advertRects and
	/// countdownRects must hold at least as many elements.
	/// </summary>
	public RectTransform[] giftRects;
	public RectTransform[] advertRects;
	public RectTransform[] countdownRects;

	public Text[] countdownTexts;
	public GameObject[] titleObjects;
	public GameObject[] scoreDisplayObjects;
	public GameObject[] highScoreDisplayObjects;
	public GameObject[] comboDisplayObjects;
	public Toggle[] soundsToggles;
	public GameObject[] everyplayObjects;
	
	/// <summary>
	/// Static and rebuilt in Awake; SetState iterates it, so it must be filled before the first
	/// state change.
	/// </summary>
	static Dictionary<State, GameObject> stateObjects;
	bool giftShown = false;
	bool advertShown = false;
	bool countdownShown = false;
	/// <summary>
	/// Orientation seen on the previous CheckOrientation call, used to detect a change between
	/// frames.
	/// </summary>
	bool portraitModeCache;

	public static GameObject playButton;
	public static GameObject characterSelectButton;
	public static GameObject characterSelectButtonPortrait;
	public static GameObject characterUnlockButton;
	public static GameObject characterUnlockButtonPortrait;
	public static GameObject advertButton;
	public static GameObject giftButton;
	public static GameObject advertButtonPortrait;
	public static GameObject giftButtonPortrait;
	public static GameObject playButtonPortrait;


	void Awake(){
		instance = this;
		GiftAnimator.e_AnimationFinished += HandleGiftAnimationFinished;
		ObjectiveCharacterUnlocker.e_Finished += HandleGiftAnimationFinished;
		GameController.e_StartGame += ShowPauseButton;
		CubeController.e_Dead += HidePauseButton;
		CoinsCollected.e_MenuCoinTick += SetCoinsCollectedTexts;
		Everyplay.ReadyForRecording += SetEveryplayObjects;

		Debug.Log(Stats.TotalGamesPlayed);

		CharacterSelector.e_SelectCharacter += ChangeMenuBackgrounds;

		// Gathered once, so HighlightGUIObject and StopHighlighting act only on buttons that were
		// on active objects at this point.
		buttons = FindObjectsOfType<Button>();
		canvas = GetComponent<Canvas>();
		scaler = GetComponent<CanvasScaler>();
		SetRenderMode(RenderMode.ScreenSpaceOverlay);
		highlighting = false;

		// Copied before the first CheckOrientation; together with portraitCacheSwitch starting
		// true, this keeps the first check from re-entering MainMenu.
		portraitModeCache = portraitMode;
		// Stays hidden until GameController.e_StartGame fires ShowPauseButton.
		pauseButton.SetActive(false);
		CheckOrientation();

		// Must be built before SetState below, which loops over this table.
		stateObjects = new Dictionary<State, GameObject>();
		stateObjects.Add(State.MainMenu, mainMenuObject);
		stateObjects.Add(State.Gameplay, gameplayObject);
		stateObjects.Add(State.Pause, pauseObject);
		stateObjects.Add(State.CharacterSelect, characterSelectObject);
		stateObjects.Add(State.CharacterUnlock, characterUnlockObject);
		stateObjects.Add(State.GiftAnimation, giftAnimationObject);
		stateObjects.Add(State.ObjectiveCharacterAnimation, objectiveCharacterObject);
		stateObjects.Add(State.ObjectiveScreen, objectiveScreenObject);
		stateObjects.Add(State.Logo, logoObject);
		stateObjects.Add(State.Credits, creditsObject);

		// Logo deactivates every other group, including character select, before the coroutine on
		// the next line briefly enables it.
		SetState(State.Logo);
		StartCoroutine(CharacterSelectSetup()); // after the Logo state, which hides every other screen
	}

	public void Start(){
		// The passed object is ignored; ChangeMenuBackgrounds always takes its image from the sky
		// material.
		ChangeMenuBackgrounds(gameObject);

		// Brings every sound toggle into line with the stored setting at startup.
		for(int i = 0; i < soundsToggles.Length; i++){
			soundsToggles[i].isOn = Settings.SoundOn;
		}
	}

	public void RestoreTransactions(){
		Unibiller.restoreTransactions();
	}


	/// <summary>
	/// Recording objects are shown only when Everyplay reports ready and recording is supported;
	/// otherwise all of them are hidden.
	/// </summary>
	void SetEveryplayObjects(bool ready){
		if(ready && Everyplay.IsRecordingSupported()){
			for(int i = 0; i < everyplayObjects.Length; i++){
				everyplayObjects[i].SetActive(true);
			}
		}else{
			for(int i = 0; i < everyplayObjects.Length; i++){
				everyplayObjects[i].SetActive(false);
			}
		}
	}

	public Image backgroundLandscape;
	public Image backgroundPortrait;
	public Image characterSelect;
	public Image critterCard;
	/// <summary>
	/// Builds a fresh sprite from the full sky texture on every call and gives it to all four
	/// images. The texture must be a Texture2D, because the cast yields null otherwise and reading
	/// its width then throws.
	/// </summary>
	public void ChangeMenuBackgrounds(GameObject bleh){
		Texture2D bgTexture = GameController.instance.skyRenderer.material.GetTexture("_MainTex") as Texture2D;
		Sprite bgSprite = Sprite.Create(bgTexture, new Rect(0, 0, bgTexture.width, bgTexture.height), Vector2.zero);

		backgroundPortrait.sprite = bgSprite;
		backgroundLandscape.sprite = bgSprite;
		critterCard.sprite = bgSprite;
		characterSelect.sprite = bgSprite;
	}
	
	/// <summary>
	/// Enables character select for one frame and then disables it, so its objects go through
	/// Unity's first activation before the screen is really opened.
	/// </summary>
	IEnumerator CharacterSelectSetup(){
		characterSelectObject.SetActive(true);
		yield return new WaitForEndOfFrame();
		characterSelectObject.SetActive(false);
	}
	
	void Update () {
		CheckOrientation();

		if(currentState == State.MainMenu){
			SetNotificationPositions();
		}

	}
	
	void CheckOrientation(){
		portraitMode = Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;

		// Portrait matches on width (0). The reference resolution swaps between 800x1280 and
		// 1280x800 to follow the orientation.
		scaler.matchWidthOrHeight = portraitMode ? 0 : 9;
		scaler.referenceResolution = portraitMode ? new Vector2(800,1280) : new Vector2(1280,800);

		// Rebuilds the main menu only when the orientation differs from the last call, the main
		// menu is current, and this is not the first call; that lets the portrait and landscape
		// variants swap live.
		if(portraitMode != portraitModeCache && currentState == State.MainMenu && !portraitCacheSwitch){
			Debug.Log("portrait switch");
			SetState(State.MainMenu);
		}
		// portraitCacheSwitch is true only until the first call completes.
		portraitCacheSwitch = false;
		portraitModeCache = portraitMode;
	}

	public static State currentState{
		get;
		private set;
	}
	public static void SetState(State newState){
		currentState = newState;
		
		// portraitMainMenuObject is not in the table, so it must be hidden by hand for every state
		// other than MainMenu. For example, SetState(Pause) in portrait turns on pauseObject,
		// turns off both main menu variants, and turns off every other group.
		foreach(KeyValuePair<State, GameObject> pair in stateObjects){
			if(pair.Key == currentState){
				if(currentState == State.MainMenu){
					instance.portraitMainMenuObject.SetActive(portraitMode ? true : false);
					instance.mainMenuObject.SetActive(portraitMode ? false : true);
				}else{
					pair.Value.SetActive(true);
					instance.portraitMainMenuObject.SetActive(false);
					instance.mainMenuObject.SetActive(false);
				}
			}else{
				pair.Value.SetActive(false);
			}
		}
		switch(newState){
		case State.MainMenu:
			instance.SetRenderMode(RenderMode.ScreenSpaceOverlay);
			instance.SetCoinsCollectedTexts();

			// True whenever the current score is non-zero, so after any scoring run the title
			// hides and the score, high score and combo displays show; at zero the title alone
			// shows.
			bool highScoreAchieved = Score.CurrentScore == 0 ? false : true;
			if(e_MainMenu != null) e_MainMenu();

			for(int i = 0; i < instance.titleObjects.Length; i++){
				instance.titleObjects[i].SetActive(!highScoreAchieved);
			}
			for(int i = 0; i < instance.scoreDisplayObjects.Length; i++){
				instance.scoreDisplayObjects[i].SetActive(highScoreAchieved);
			}
			for(int i = 0; i < instance.highScoreDisplayObjects.Length; i++){
				instance.highScoreDisplayObjects[i].SetActive(highScoreAchieved);
			}
			for(int i = 0; i < instance.comboDisplayObjects.Length; i++){
				instance.comboDisplayObjects[i].SetActive(highScoreAchieved);
			}

			string highestCombo = Stats.HighestCombo.ToString();
			for(int i = 0; i < instance.highestComboTexts.Length; i++){
				instance.highestComboTexts[i].text = highestCombo;
			}

			break;
		case State.ObjectiveScreen:
			// Started by name on the instance; the sequence sets the Animating flag while the
			// objective screen animates.
			instance.StartCoroutine("ObjectiveScreenSequence");
			break;
		case State.GiftAnimation:
			instance.SetRenderMode(RenderMode.WorldSpace);
			break;
		case State.ObjectiveCharacterAnimation:
			instance.SetRenderMode(RenderMode.WorldSpace);
			break;
		case State.Gameplay:
			// Entering gameplay snaps all notification panels off-screen without changing their
			// shown flags.
			instance.ResetNotifications();
			break;
		case State.CharacterSelect:
			// Needs CharacterSelector.instance to exist when this state is entered.
			CharacterSelector.instance.ScrollToSelected();
			CharacterSelector.instance.SetUnlockedColors();

			if(e_SubMenu != null) e_SubMenu();
			break;
		case State.CharacterUnlock:
			instance.SetRenderMode(RenderMode.WorldSpace);
			if(e_SubMenu != null) e_SubMenu();
			break;
		}
	}

	/// <summary>
	/// Returns to the main menu only from character select, credits or character unlock; in any
	/// other state the call does nothing.
	/// </summary>
	public void BackButton(){
		switch(currentState){
		case State.CharacterSelect:
			SetState(State.MainMenu);
			break;

		case State.Credits:
			SetState(State.MainMenu);
			break;

		case State.CharacterUnlock:
			SetState(State.MainMenu);
			break;
		}
	}
	public void SetCoinsCollectedTexts(){
		// For example, with Count 7 and CoinsNeeded 10 the text reads "7/10" and the inactive
		// split and state are used. At 10 or more, the active split is used and the buttons flash.
		string coinsText = CoinsCollected.Count+"/"+CoinsCollected.CoinsNeeded;

		for(int i = 0; i < instance.coinsCollectedTexts.Length; i++){
			instance.coinsCollectedTexts[i].text = coinsText;
		}

		if(CoinsCollected.Count >= CoinsCollected.CoinsNeeded){
			CharacterSelectButton.SplitAll(activeCharacterSelectSplit);
			CharacterSelectButton.SetallButtons(CharacterSelectButton.ButtonState.active, CharacterSelectButton.ButtonState.flashing); 
		}else{
			CharacterSelectButton.SplitAll(inactiveCharacterSelectSplit);
			CharacterSelectButton.SetallButtons(CharacterSelectButton.ButtonState.active, CharacterSelectButton.ButtonState.inactive); 
		}
	}

	public void SetRenderMode(RenderMode renderMode){
		canvas.renderMode = renderMode;
	}

	public void GiftShown(bool show){
		giftShown = show;
	}

	public void AdvertShown(bool show){
		advertShown = show;
	}
	/// <summary>
	/// The countdown is allowed only while neither gift nor advert is shown. A later
	/// GiftShown(false) does not bring it back; CountdownShown(true) must be called again.
	/// </summary>
	public void CountdownShown(bool show){
		if(!giftShown && !advertShown && show)
		countdownShown = show;
		else countdownShown = false;
	}

	/// <summary>
	/// Panels that are shown ease toward anchored zero, while hidden ones snap straight to (0,-300)
	/// with no slide-out.
	/// </summary>
	void SetNotificationPositions(){
		for(int i = 0; i < giftRects.Length; i++){
			if(giftShown){
				giftRects[i].anchoredPosition = Vector2.Lerp(giftRects[i].anchoredPosition, Vector2.zero, notificationAnimateSpeed * Time.deltaTime);
			}else{
				giftRects[i].anchoredPosition = new Vector2(0, -300);
			}

			if(advertShown){
				advertRects[i].anchoredPosition = Vector2.Lerp(advertRects[i].anchoredPosition, Vector2.zero, notificationAnimateSpeed * Time.deltaTime);
			}else{
				advertRects[i].anchoredPosition = new Vector2(0, -300);
			}

			if(countdownShown){
				countdownRects[i].anchoredPosition = Vector2.Lerp(countdownRects[i].anchoredPosition, Vector2.zero, notificationAnimateSpeed * Time.deltaTime);
			}else{
				countdownRects[i].anchoredPosition = new Vector2(0, -300);
			}
		}
	}

	/// <summary>
	/// The shown flags are left unchanged, so on the next main menu visit shown panels slide up
	/// again from (0,-300).
	/// </summary>
	void ResetNotifications(){
		Vector2 anchoredOffScreen = new Vector2(0, -300);
		
		for(int i = 0; i < giftRects.Length; i++){
			giftRects[i].anchoredPosition = anchoredOffScreen;
			advertRects[i].anchoredPosition = anchoredOffScreen;
			countdownRects[i].anchoredPosition = anchoredOffScreen;
		}
	}

	public void SetCountdownText(string text){
		for(int i = 0; i < countdownTexts.Length; i++){
			countdownTexts[i].text = text;
		}
	}

	Button[] buttons;
	/// <summary>
	/// Disables every collected button except the target and both vault buttons. If the target has
	/// no Button component, only the vault buttons stay enabled.
	/// </summary>
	public void HighlightGUIObject(RectTransform highlightTransform, string description){
		Button activeRect = highlightTransform.GetComponent<Button>();
		for(int i = 0; i < buttons.Length; i++){
			Button checkBttn = buttons[i];
			if(checkBttn != activeRect  && checkBttn != portraitVaultButton && checkBttn != vaultButton){
				checkBttn.enabled = false;
			}
		}
		highlighting = true;
		highlightScreen.SetActive(true);
		// The overlay is moved under the target's parent and made last, then the target is made
		// last, so the target draws above the overlay.
		highlightScreen.transform.SetParent(highlightTransform.parent);
		highlightScreen.transform.SetAsLastSibling();
		highlightTransform.SetAsLastSibling();


		highlightText.text = description;
		 
		StartCoroutine(HighlightRoutine());
	}
	/// <summary>
	/// Re-enables every collected button, including any that were already disabled before
	/// highlighting began.
	/// </summary>
	public void StopHighlighting(){
		highlighting = false;
		highlightScreen.SetActive(false);
		for(int i = 0; i < buttons.Length; i++){
			buttons[i].enabled = true;
		}
	}
	/// <summary>
	/// Waits while the gift popup is showing, then ends the highlight on the first primary mouse
	/// press or on any change from the orientation captured at the start.
	/// </summary>
	IEnumerator HighlightRoutine(){
		bool portrait = portraitMode;
		while(ggGifts.Showing) yield return null;
		while(highlighting){
			if(Input.GetMouseButtonDown(0) || portrait != portraitMode){
				StopHighlighting();
			}
			yield return null;
		}
	}


	/// <summary>
	/// Ignored while the gift popup is showing. The render mode is set here because SetState does
	/// not change it for CharacterSelect.
	/// </summary>
	public void CharacterSelect(){

		if(!ggGifts.Showing){
			SetRenderMode(RenderMode.WorldSpace);
			SetState(State.CharacterSelect);
		}
	}
	/// <summary>
	/// Only raises e_Play and does not change state itself; it stops highlighting even when nobody
	/// is subscribed.
	/// </summary>
	public void PlayButton(){

		if(!ggGifts.Showing){
			if(e_Play != null) e_Play();
			if(highlighting)
				StopHighlighting();
		}
	}
	
	public void CharacterUnlock(){
		
		SetState(State.CharacterUnlock);
	}

	public void CreditsButton(){
		SetState(State.Credits);
	}

	public void ReplayButton(){
		// Unlike PlayButton, a missing subscriber also skips StopHighlighting, so the highlight
		// stays. The same holds for the two buttons below.
		if(!ggGifts.Showing && e_replayButton != null){ 
			e_replayButton();
			if(highlighting)
				StopHighlighting();
		}
	}
	public void AchievementsButton(){
		if(!ggGifts.Showing && e_achievementsButton != null){ 
			e_achievementsButton(); 
			if(highlighting)
				StopHighlighting();
		}
	}
	public void LeaderboardsButton(){
		if(!ggGifts.Showing && e_leaderboardsButton != null){ 
			e_leaderboardsButton();
			if(highlighting)
				StopHighlighting();
		}
	}

	public GameObject[] pregameScreens;
	/// <summary>
	/// An index at or past the end changes nothing, while a negative index hides every screen,
	/// because no i matches it.
	/// </summary>
	public void ShowPreGameScreen(int screenNo){
		if(screenNo < pregameScreens.Length){
			for(int i = 0; i < pregameScreens.Length; i++){
			   	pregameScreens[i].SetActive(i == screenNo);
			}
		}
	}
	public void HidePreGameScreens(){
		for(int i = 0; i < pregameScreens.Length; i++){
			pregameScreens[i].SetActive(false);
		}
	}

	/// <summary>
	/// Static so the buttons and other components can test for highlight mode without a reference;
	/// only this class's methods change it.
	/// </summary>
	public static bool highlighting{get; private set;}

	public GameObject objectiveScreen;
	public GameObject floatingScore;
	public GameObject highlightScreen;
	public Text highlightText;
	public float floatingScoreFadeTime;
	public float floatingScoreShowTime;
	public float floatingScoreFadeSize;
	public float iconPopTime;
	public float popAmount;
	public GameObject freeGiftObject;
	public GameObject notificationsObject;
	public RectTransform instructionsHighlight;
	public RectTransform portraitInstructonsHighlight;
	public IconTray[] settingsTrays;


	public Button portraitVaultButton;
	public Button vaultButton;
	public string ggVaultIntructionText;
	public bool portrait;

	public void NewFloatingText(Vector2 screenPos, string text){
		NewFloatingText(screenPos, text, floatingScoreShowTime);
	}

	/// <summary>
	/// Puts the prefab copy first among this canvas's children so it draws behind the other GUI.
	/// The screen point is converted with a null camera, which suits the overlay render mode. If
	/// this object is inactive, the text is still created but is never animated or destroyed.
	/// </summary>
	public void NewFloatingText(Vector2 screenPos, string text, float displayTime){
		GameObject floatingTextObject = (GameObject)GameObject.Instantiate(floatingScore);
		floatingTextObject.transform.SetParent(transform);
		floatingTextObject.transform.SetAsFirstSibling();
		Text floatingText = floatingTextObject.GetComponent<Text>();
		floatingText.text = text;

		Vector2 localPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, screenPos, null, out localPoint);
		floatingText.rectTransform.anchoredPosition = localPoint;
		if(gameObject.activeSelf)
			StartCoroutine(FloatingTextFade(floatingText, displayTime));
	}

	/// <summary>
	/// Grows to floatingScoreFadeSize over 0.05 s, shrinks back over 0.05 s, waits displayTime,
	/// rises 20 units while fading to clear, waits floatingScoreShowTime, then destroys the text.
	/// With display 1, fade 0.5 and show 1 it lasts about 2.6 s. Scaled time stalls this while the
	/// game is paused.
	/// </summary>
	IEnumerator FloatingTextFade(Text floatingText, float displayTime){
		Vector2 anchoredCache = floatingText.rectTransform.anchoredPosition;
		Color colorCache = floatingText.color;

		float timer = 0;
		float popTime = 0.05f;
		while(timer < popTime){
			floatingText.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(floatingScoreFadeSize, floatingScoreFadeSize, floatingScoreFadeSize), timer / popTime);
			
			timer += Time.deltaTime;
			yield return null;
		}
		timer = 0;
		while(timer < popTime){
			floatingText.transform.localScale = Vector3.Lerp(new Vector3(floatingScoreFadeSize, floatingScoreFadeSize, floatingScoreFadeSize), Vector3.one, timer / popTime);

			timer += Time.deltaTime;
			yield return null;
		}
		floatingText.transform.localScale = Vector3.one;

		timer = 0;

		yield return new WaitForSeconds(displayTime);

		while(timer < floatingScoreFadeTime){
			floatingText.rectTransform.anchoredPosition = Vector2.Lerp(anchoredCache, new Vector2(anchoredCache.x, anchoredCache.y + 20), timer / floatingScoreFadeTime);
			floatingText.color = Color.Lerp(colorCache, Color.clear, timer / floatingScoreFadeTime);
			timer += Time.deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(floatingScoreShowTime);
		Destroy(floatingText.gameObject);
	}

	/// <summary>
	/// Supplies a no-op callback so PopIconRoutine can call onFinish without a null check.
	/// </summary>
	public void PopIcon(GameObject icon){
		StartCoroutine(PopIconRoutine(icon,()=>{}));
	}
	public void PopIcon(GameObject icon, Action onFinish){
		StartCoroutine(PopIconRoutine(icon, onFinish));
	}

	/// <summary>
	/// Splits iconPopTime into a quarter growing, a half holding and a quarter shrinking; with 0.4
	/// that is 0.1 s up to popAmount, a 0.2 s hold and 0.1 s back. onFinish must not be null,
	/// because it is called unconditionally at the end.
	/// </summary>
	IEnumerator PopIconRoutine(GameObject icon, Action onFinish){
		float timer = 0;
		Vector3 targetScale = new Vector3(popAmount, popAmount, popAmount);
		if(e_iconPop != null) e_iconPop();
		while(timer <= iconPopTime / 4){
			icon.transform.localScale = Vector3.Lerp(Vector3.one, targetScale, (timer) / (iconPopTime / 4));
			
			timer += Time.deltaTime;
			yield return null;
		}
		icon.transform.localScale = targetScale;
		yield return new WaitForSeconds(iconPopTime / 2);

		timer = 0;
		while(timer <= iconPopTime / 4){
			icon.transform.localScale = Vector3.Lerp(targetScale, Vector3.one, (timer) / (iconPopTime / 4));
			
			timer += Time.deltaTime;
			yield return null;
		}
		icon.transform.localScale = Vector3.one;
		onFinish();
	}
	
	/// <summary>
	/// Shared by the gift and objective unlock finish events. The vault instructions appear at most
	/// once per stored "vaultInstructions" value and only if PrepareVaultInstructions was called
	/// first; the request is cleared either way.
	/// </summary>
	void HandleGiftAnimationFinished(){
		SetState(State.MainMenu);
		if(PlayerPrefs.GetInt("vaultInstructions") == 0 && showVaultInstructions){
			// Opens every closed settings tray before the highlight is placed.
			for(int i = 0; i < settingsTrays.Length; i++){
				if(!settingsTrays[i].Open)
					settingsTrays[i].Switch();
			}
			PlayerPrefs.SetInt("vaultInstructions", 1);
			HighlightGUIObject(portraitMode ? portraitInstructonsHighlight :instructionsHighlight, ggVaultIntructionText);	
		}
		showVaultInstructions = false;
	}
	bool showVaultInstructions = false;
	public void PrepareVaultInstructions(){
		showVaultInstructions = true;
	}

	/// <summary>
	/// Does nothing at Gameover. Pausing sets the time scale to 0 and fills checkmarks 1 to 3 for
	/// completed objective slots. Unpausing restores the scale at once but clears isPaused only on
	/// the next frame.
	/// </summary>
	public void PauseCheck(){
		if(CubeController.CurrentState != CubeController.State.Gameover){
			if(!isPaused){
				isPaused = true;
				Time.timeScale = 0;
				if(e_Paused != null) e_Paused();
				objectiveScreen.SetActive(true);
				if(ObjectiveManager.instance.SlotOneComplete){
					ObjectiveScreen.instance.FillCheckMark(1);
				}
				if(ObjectiveManager.instance.SlotTwoComplete){
					ObjectiveScreen.instance.FillCheckMark(2);
				}
				if(ObjectiveManager.instance.SlotThreeComplete){
					ObjectiveScreen.instance.FillCheckMark(3);
				}
			}else{
				StartCoroutine("UnpauseDelay");
				Time.timeScale = 1;
				if(e_unPaused != null) e_unPaused();
				objectiveScreen.SetActive(false);
			}
		}
	}
	/// <summary>
	/// yield return null resumes on the next frame even at time scale 0, so the delay is exactly
	/// one frame.
	/// </summary>
	IEnumerator UnpauseDelay(){
		yield return null;
		isPaused = false;
	}
	public void ButtonDown(){
		pauseButtonDown = true;
	}
	public void ButtonUp(){
		pauseButtonDown = false;
	}

	public GameObject pauseButton;
	public void HidePauseButton(){
		StartCoroutine(AnimatePauseButton(false));

	}
	public void ShowPauseButton(){
		StartCoroutine(AnimatePauseButton(true));
	}
	/// <summary>
	/// The button is activated first so the show animation is visible; it scales over 0.1 s of
	/// scaled time. After hiding, the scale is reset to one while the button is inactive.
	/// </summary>
	IEnumerator AnimatePauseButton(bool show){
		pauseButton.SetActive(true);
		float timer = 0;
		float popTime = 0.1f;
		while(timer <= popTime){
			if(show){
				pauseButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, timer / popTime);
			}else{
				pauseButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer / popTime);
			}
			timer += Time.deltaTime;
			yield return null;
		}
		if(!show)
			pauseButton.SetActive(false);
		pauseButton.transform.localScale = Vector3.one;
	}

	Canvas canvas;
	CanvasScaler scaler;
	int subMenuHash = Animator.StringToHash("Open");
	int giftAnimationHash = Animator.StringToHash("GiftAnimation");
	int portraitHash = Animator.StringToHash("Portrait");
	int gameplayHash = Animator.StringToHash("Gameplay");
	int startWaitHash = Animator.StringToHash("StartWait");
	public GameObject iapManager;


	/// <summary>
	/// Starts true so the first CheckOrientation skips the orientation-change rebuild.
	/// </summary>
	bool portraitCacheSwitch = true;


	public ParticleSystem cannonParticles;

	/// <summary>
	/// Yielding the Coroutine returned by ObjectiveScreen's StartCoroutine waits until Animate
	/// finishes, so Animating stays true for the whole animation before the screen is hidden.
	/// </summary>
	IEnumerator ObjectiveScreenSequence(){
		animating = true;
		yield return ObjectiveScreen.instance.StartCoroutine("Animate");
		objectiveScreen.SetActive(false);
		animating = false;
	}

}
