/*
 * Builds a horizontally scrolling character carousel and tracks which characters are unlocked and
 * which is selected. Awake puts every regular, objective and premium character into its own box
 * inside the scroll content, records each in characterInfo, and restores unlock flags and the last
 * selection from PlayerPrefs. Each frame, Update finds the box under the fixed selection point,
 * lifts that character to the front, and switches the select, purchase or objective-progress UI to
 * match it. Unlocks go through UnlockCharacter, which saves the flag and calls Select; Select
 * saves the character's position in characterInfo's key order and raises e_SelectCharacter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class CharacterSelector : MonoBehaviour {
	public delegate void BlinkEvent ();
	public delegate void SelectEvent (GameObject selectedObject);

	/// <summary>
	/// Static events, so listeners subscribe without a reference to the selector; each is
	/// null-checked before raising because it may have no subscribers.
	/// </summary>
	public static event SelectEvent e_SelectCharacter;
	public static event BlinkEvent e_StopBlinking;
	public static event BlinkEvent e_StartBlinking;
	public static event SelectEvent UnlockRandom;
	public float boxWidth;
	public float characterSize;
	public float selectedCharacterSize;
	public float growSize;
	public float selectedCharDepth;
	public float unselectedCharDepth;
	public ScrollRect scroll;
	private Vector2 sliderPos = Vector2.one;
	public Text nameText;
	public GameObject characterSelectedButton;
	public GameObject characterLockedButton;
	public Text objectivesNeededButton;
	public Vector2 selectPos;
	public Vector2 unselectedPos;
	public float characterHideDistance;
	/// <summary>
	/// Regular characters; the first entry enumerated from characterInfo is treated as the default
	/// and is always unlocked.
	/// </summary>
	public GameObject[] characters;
	/// <summary>
	/// Characters earned by completing objectives rather than bought; each gets a rising objective
	/// threshold in Awake.
	/// </summary>
	public GameObject[] objectiveCharacters;
	public GameObject premiumCharacter;
	public GameObject premiumCharacterDescriptionBox;
	/// <summary>
	/// Objective step between objective characters: with 5, the first needs 5 objectives, the
	/// second 10, the third 15.
	/// </summary>
	public int objectiveCharacterInterval;
	public GameObject cagePrefab;
	public int charactersUnlockedCount;
	public Text characterNumber;

	/// <summary>
	/// Keyed by the instantiated scene object, not the prefab. Select and Awake both use the
	/// position of a key in this dictionary's enumeration as the saved selection index.
	/// </summary>
	Dictionary<GameObject,CharacterInfo> characterInfo;
	/// <summary>
	/// Locked objective characters still waiting to be handed out, mapped to the objective count
	/// each needs; NewObjectiveCharacter removes an entry when it is handed out.
	/// </summary>
	Dictionary<GameObject, int> lockedObjectiveChars;



	Vector2 screenPos;

	GameObject currentlySelected;
	GameObject currentlyHovering;

	RectTransform scrollMask;
	RectTransform scrollPanel;
	public Color lockedColor;
	public Color unlockedColor;

	/// <summary>
	/// Static so CoinsCollected can read it through PremiumCharacterPurchased without an instance.
	/// </summary>
	static bool premiumCharacterPurchased;
	public static CharacterSelector instance {
		get;
		private set; 
	}
	/// <summary>
	/// Order matters here: characters must be in characterInfo before unlock flags are loaded, and
	/// flags must be loaded before the saved selection index is resolved.
	/// </summary>
	void Awake(){
		instance = this;//for save load test

		scrollMask = scroll.GetComponent<RectTransform> ();
		scrollPanel = scroll.content;
		characterInfo = new Dictionary<GameObject, CharacterInfo> ();
		lockedObjectiveChars = new Dictionary<GameObject, int> ();
		//size scroll content
		float contentWidth = ((characters.Length - 1) * boxWidth);// - 1 because first character is default and always unlocked and doesnt need a box
		contentWidth += objectiveCharacters.Length * boxWidth;
		contentWidth += scrollMask.rect.width;//cant start dragging from first character unless width added
		contentWidth += boxWidth;//for premium character
		// Worked example: 3 regular and 2 objective characters, boxWidth 100 and mask width 400
		// give 200 + 200 + 400 + 100 = 900.
		scrollPanel.sizeDelta = new Vector2(contentWidth,scrollPanel.sizeDelta.y);

		float boxPos = 0;
		for (int i = 0; i < characters.Length; i++) {
			// Regular boxes start half a mask width in, so the first one sits under the centre of
			// the mask when scrolled to zero; with mask 400 and boxWidth 100 they land at 200,
			// 300, 400.
			boxPos = scrollMask.rect.width/2 + (i * boxWidth);
			KeyValuePair<GameObject,CharacterInfo> temp = SetUpCharacter(characters[i], boxPos);
			characterInfo.Add(temp.Key, temp.Value);
		}

		for (int i = 0; i < objectiveCharacters.Length; i++) {
			// Continues on from the last regular box's position, so in the example above the
			// objective boxes fall at 500 and 600 and the premium box at 700.
			boxPos += boxWidth;
			KeyValuePair<GameObject,CharacterInfo> temp = SetUpCharacter(objectiveCharacters[i], boxPos);
			temp.Value.objectivesNeeded = (i + 1) * objectiveCharacterInterval;
			temp.Value.premiumCharacter = false;
			characterInfo.Add(temp.Key, temp.Value);
		}

		boxPos += boxWidth;
		KeyValuePair<GameObject,CharacterInfo> temp2 = SetUpCharacter(premiumCharacter, boxPos);
		temp2.Value.premiumCharacter = true;
		characterInfo.Add(temp2.Key, temp2.Value);
		//load unlocked characters
		bool first = true;
		// The first enumerated entry skips PlayerPrefs and is forced unlocked.
		foreach (KeyValuePair<GameObject,CharacterInfo> c in characterInfo) {
			if (first){
				c.Value.unlocked = true;
				first = false;
			} else{
				// The key is the object's string form, which includes its name with "(Clone)"
				// removed in SetUpCharacter, so renaming a character prefab loses its saved
				// unlock.
				c.Value.unlocked = PlayerPrefs.GetInt(c.Key.ToString()) == 0 ? false : true;//load character unlock status
				if (!c.Value.unlocked){//if character is lockved, check if they should be uncloked by having enough objectives
					// Locked characters with no objective requirement are the ones the purchase
					// path in Select will accept.
					if (c.Value.objectivesNeeded == 0){
						c.Value.canPurchase = true;
					}
					if (c.Value.objectivesNeeded > 0){//if character is locked tell objective manager to keep tracketed
						lockedObjectiveChars.Add(c.Key,c.Value.objectivesNeeded);

					}
				} else{
					if(c.Value.premiumCharacter){
						PlayerPrefs.SetInt("premiumCharacterUnlocked",1);
					}
				}
			}
			// Recomputed from PlayerPrefs on every pass, so it reflects a premium unlock found
			// earlier in this loop.
			premiumCharacterPurchased = PlayerPrefs.GetInt("premiumCharacterUnlocked") == 1;
		}

		int characterLastPlayed = PlayerPrefs.GetInt("selectedCharacter");
		// An out-of-range saved index, for example after the character lists shrink, resets to 0
		// and the first character.
		if (characterLastPlayed < characterInfo.Count && characterLastPlayed >= 0){
			currentlySelected = characterInfo.Keys.ToArray()[characterLastPlayed];
		} else {
			PlayerPrefs.SetInt("selectedCharacter", 0);
			currentlySelected = characterInfo.Keys.First();
		}
		// Colors are applied in a coroutine because it waits for the end of the frame and for this
		// object to be active.
		StartCoroutine(SetCritterColors());
	}

	/// <summary>
	/// Makes a RectTransform box of boxWidth by 1000 under the scroll content, instantiates the
	/// character inside it, and returns the new object with a fresh CharacterInfo pointing at the
	/// box.
	/// </summary>
	KeyValuePair<GameObject,CharacterInfo> SetUpCharacter (GameObject character, float xPos){
		//set up content box
		GameObject newRectGo = new GameObject ();
		newRectGo.transform.SetParent (scrollPanel);
		newRectGo.AddComponent<RectTransform> ();
		newRectGo.transform.localScale = Vector3.one;
		RectTransform newRect = newRectGo.GetComponent<RectTransform> ();
		newRect.sizeDelta = new Vector2 (boxWidth, 1000);
		newRect.anchoredPosition = new Vector2 (xPos, 0);
		// Subtracts half the content panel's width from the x position.
		newRect.anchoredPosition -= new Vector2 (scrollPanel.rect.width / 2, 0);
		
		//make character info object
		CharacterInfo newCharInfo = new CharacterInfo ();
		newCharInfo.rect = newRect;

		//make character object and add to content box then add to dictionary and setup
		GameObject newCharGo = Instantiate (character);
		newCharGo.transform.SetParent (newCharInfo.rect);
		// Large local scale and z offset put the 3D model in front of the UI box it is parented
		// to.
		newCharGo.transform.localPosition = new Vector3 (0, 0, 300);
		newCharGo.transform.localScale = new Vector3 (70, 70, 70);
		// The cleaned name is what nameText shows and what the PlayerPrefs unlock key is built
		// from.
		newCharGo.name = newCharGo.name.Replace ("(Clone)", string.Empty);
		// Each character prefab must carry an Attributes component; its unibillID is the product
		// id used when buying.
		newCharInfo.uniBillName = newCharGo.GetComponent<Attributes>().unibillID;

		return new KeyValuePair<GameObject, CharacterInfo> (newCharGo, newCharInfo);
	}

	/// <summary>
	/// Lays out the carousel every frame; which character counts as hovered depends only on which
	/// box currently contains the selection point.
	/// </summary>
	void Update () {

		//set screen position
		screenPos = this.transform.TransformPoint (selectPos);
		// The selection point is given in this object's local space and is converted to world,
		// then to screen coordinates.
		screenPos = Camera.main.WorldToScreenPoint (screenPos);

		//set local selection position
		Vector2 selectLocalPos;
		// The same point in the scroll mask's local space, where a hovered character is placed
		// once it is reparented to the mask.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollMask, screenPos, Camera.main, out selectLocalPos);
		Vector3 localSelectWorldPos = new Vector3(selectLocalPos.x, selectLocalPos.y, 400);

		//for each character
		foreach (KeyValuePair<GameObject, CharacterInfo> c in characterInfo) {
			// Unlocked characters spin at 100 degrees per second; locked ones are held at a fixed
			// 225 degree angle.
			if (c.Value.unlocked) {
				//spin unlocked characters
				c.Key.transform.eulerAngles += new Vector3 (0, 100 * Time.deltaTime, 0);
			} else {
				c.Key.transform.eulerAngles = new Vector3(0, 225, 0);
			}

			// At most one box is expected to contain the point; if several did, the last one
			// enumerated would end up as currentlyHovering.
			if (RectTransformUtility.RectangleContainsScreenPoint (c.Value.rect, screenPos, Camera.main)) {
				//if character is in selection box:
				c.Key.SetActive (true);
				// Reparenting to the mask lets the hovered character sit at the selection point
				// instead of scrolling with its box.
				if (c.Key.transform.parent == c.Value.rect) {//get character out of box and into scroll mask
					c.Key.transform.SetParent (scrollMask);
				}

				//set ui characteristics
				if (nameText.text != c.Key.name) {
					// The name comparison makes the swipe sound play once per change of hovered
					// character, not every frame.
					AudioManager.instance.SwipeThroughCharacters();
					nameText.text = c.Key.name;
				}
				c.Key.transform.localPosition = new Vector3(localSelectWorldPos.x,localSelectWorldPos.y, selectedCharDepth);				
				// Scale grows by at most growSize per second: with growSize 50 at 0.02 s per
				// frame, 1 unit per frame.
				c.Key.transform.localScale = Vector3.MoveTowards(c.Key.transform.localScale, new Vector3(selectedCharacterSize,selectedCharacterSize,selectedCharacterSize),growSize * Time.deltaTime);
				// Left unchanged when no box contains the point, so the last hovered character
				// keeps driving the buttons.
				currentlyHovering = c.Key;
			} else {
				//if character is not in selection box
				if (c.Key.transform.parent != c.Value.rect){//put character back into character box
					c.Key.transform.SetParent (c.Value.rect);
				}

				Vector3 characterAbsolutePos = scrollMask.TransformPoint(selectLocalPos);
				//if character is close to the selection box, show them, and if they are super far away, disable
				if (Mathf.Abs(c.Value.rect.InverseTransformPoint(characterAbsolutePos).x) > characterHideDistance){
					c.Key.SetActive (false);
				} else {
					c.Key.SetActive (true);
				}

				// Eases the character back to its resting spot in the box at up to 1500 units per
				// second.
				c.Key.transform.localPosition = Vector3.MoveTowards(c.Key.transform.localPosition, new Vector3(unselectedPos.x,unselectedPos.y, unselectedCharDepth), 1500 * Time.deltaTime);				
				c.Key.transform.localScale = Vector3.MoveTowards(c.Key.transform.localScale, new Vector3(characterSize, characterSize, characterSize),growSize * Time.deltaTime);
			}
		}

		//set ui changes based on unlocked or locked character
		if (currentlyHovering != null) {
			// Three button states: unlocked shows select; locked with no objective requirement
			// shows PURCHASE, plus the description box for the premium character; otherwise shows
			// objective progress.
			if (characterInfo [currentlyHovering].unlocked) {
				characterSelectedButton.SetActive (true);
				characterLockedButton.SetActive (false);
				objectivesNeededButton.gameObject.SetActive (false);
				premiumCharacterDescriptionBox.SetActive(false);
			} else {
				if(characterInfo[currentlyHovering].objectivesNeeded == 0){
					characterSelectedButton.SetActive (false);
					characterLockedButton.SetActive (true);
					characterLockedButton.GetComponent<Text>().text = "PURCHASE";
					objectivesNeededButton.gameObject.SetActive (false);
					if (characterInfo [currentlyHovering].premiumCharacter) {
						premiumCharacterDescriptionBox.SetActive (true);
					} else {
						premiumCharacterDescriptionBox.SetActive (false);
					}
				} else {
					characterSelectedButton.SetActive (false);
					characterLockedButton.SetActive (false);
					objectivesNeededButton.gameObject.SetActive (true);
					premiumCharacterDescriptionBox.SetActive(false);
					// For example "3/10 OBJECTIVES COMPLETED" when 3 objectives are done and the
					// character needs 10.
					objectivesNeededButton.text = ObjectiveManager.instance.GetCompletedObjectives() + "/" + characterInfo [currentlyHovering].objectivesNeeded + " OBJECTIVES COMPLETED";
				}
			}
		}
	}

	public GameObject GetSelectedCharacter(){
		return currentlySelected;
	}

	public List<GameObject> GetUnlockedCharacters(){//returns list of all unlocked characters
		List<GameObject> unlockedCharList = new List<GameObject> ();
		foreach (KeyValuePair<GameObject, CharacterInfo> c in characterInfo) {
			if (c.Value.unlocked){
				unlockedCharList.Add(c.Key);
			}
		}
		// Reapplies locked and unlocked colors, since callers asking for unlocked characters may
		// have just changed unlock state.
		StartCoroutine (SetCritterColors ());
		return unlockedCharList;
	}
	public bool NewObjectiveCharacter(ref GameObject character){//returns false if it has no characters to give, returns true and the character if it does
		// Returns the first tracked character whose threshold the completed objective count has
		// reached; each is handed out once because it is removed from tracking.
		foreach (KeyValuePair<GameObject, int> o in lockedObjectiveChars) {
			if (ObjectiveManager.instance.GetCompletedObjectives() >= o.Value){
				character = o.Key;
				// Removing during the foreach is followed straight away by return, so the
				// enumerator is never advanced after the change.
				lockedObjectiveChars.Remove(o.Key);
				if(this.gameObject.activeInHierarchy){
					StartCoroutine(SetCritterColors ());
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns how many more objectives the first tracked locked character needs, or -1 when none
	/// are tracked; needing 10 with 7 done gives 3.
	/// </summary>
	public int ObjectivesToNextCharacter(){
		if (lockedObjectiveChars.Count > 0) {
			foreach (KeyValuePair<GameObject, int> o in lockedObjectiveChars) {//this is cheeky yes but check first one in this list which because its a dictionary has a precise order
				return Mathf.Max (new int[]{o.Value - ObjectiveManager.instance.GetCompletedObjectives()});
			}
		}
		return -1;
	}

	public void Select () {
		//normal select if character is already unlocked
		if (characterInfo[currentlyHovering].unlocked){
			Select (currentlyHovering);
		}
		else if (characterInfo[currentlyHovering].canPurchase && !characterInfo [currentlyHovering].unlocked) {//premium character buying - if character is unlocked normal select will happen
			GameObject purchased = currentlyHovering;
			UniBillManager.instance.BuyThing (characterInfo [currentlyHovering].uniBillName, currentlyHovering);//buy thing
		}
	}

	public void UnlockCurrentlyHovering () {

	}

	/// <summary>
	/// Saves the selection as its index among characterInfo's keys, which Awake reads back in the
	/// same enumeration.
	/// </summary>
	public void Select (GameObject character) {
		currentlySelected = character;
		int index = System.Array.IndexOf<GameObject> (characterInfo.Keys.ToArray (), currentlySelected);
		PlayerPrefs.SetInt ("selectedCharacter", index);

		// Selecting a character other than the hovered one scrolls the carousel to it, so the
		// carousel shows the new selection.
		if (character != currentlyHovering) {
			ScrollToSelected ();
		}
		if (e_SelectCharacter != null) {
			e_SelectCharacter (currentlySelected);
		}
	}

	/// <summary>
	/// Deferred so color changes land after objects become active; if this object is inactive it
	/// waits a frame at a time until it is active again.
	/// </summary>
	IEnumerator SetCritterColors (){
		yield return new WaitForEndOfFrame();//wait for frame to have active objects above
		while (!this.gameObject.activeInHierarchy) {
			yield return null;
		}
		SetUnlockedColors ();
	}
	/// <summary>
	/// Recolors every renderer under every character through its material's "_Color" property,
	/// using lockedColor or unlockedColor.
	/// </summary>
	public void SetUnlockedColors(){
		foreach (KeyValuePair<GameObject, CharacterInfo> c in characterInfo) {
			if (c.Value.unlocked){
				Renderer[] rend = c.Key.transform.GetComponentsInChildren<Renderer>();
				foreach (Renderer r in rend) {
					r.material.SetColor("_Color",unlockedColor);
				}
			} else {
				Renderer[]  rend = c.Key.transform.GetComponentsInChildren<Renderer>();
				foreach (Renderer r in rend) {
					r.material.SetColor("_Color",lockedColor);
				}
			}
		}
	}
	/// <summary>
	/// Splits the select over frames: blinking stops, the select event fires, and a frame later
	/// blinking restarts.
	/// </summary>
	IEnumerator SelectWait () {
		yield return null;
		if (e_StopBlinking != null) {
			e_StopBlinking();
		}
		if (e_SelectCharacter != null) {
			e_SelectCharacter (currentlySelected);
		}
		yield return null;
		if (e_StartBlinking != null) {
			e_StartBlinking();
		}
	}

	public void ScrollToSelected(){
		RectTransform selectedRect = characterInfo [currentlySelected].rect;
		// Moves the content by the negated x of the selected box so that box comes under the
		// selection point.
		scrollPanel.anchoredPosition = new Vector2 (selectedRect.anchoredPosition.x * -1, 0);//-x because its moving in reverse
	}

	/// <summary>
	/// For callers that don't need to know whether the character was already unlocked.
	/// </summary>
	public GameObject UnlockRandomCharacter () {
		bool throwaway = false;
		return UnlockRandomCharacter (ref throwaway);
	}
	public GameObject UnlockRandomCharacter (ref bool unlockedNew){
		GameObject[] keys = characterInfo.Keys.ToArray ();
		// Random.Range with ints excludes the upper bound, so index 0, the default character, is
		// never drawn; with 4 regular characters the draw is 1, 2 or 3.
		GameObject newCharacter = keys [Random.Range (1, characters.Length)];
		if (objectiveCharacters.Contains (newCharacter)) {
			// If the draw is an objective character, redraws across all keys until it isn't one.
			while (objectiveCharacters.Contains (newCharacter)) {
				newCharacter = keys [Random.Range (1, keys.Length)];
			}
		}
		// The coin cost is taken straight away through the negative-amount path of
		// CoinsCollected.Add, whether or not the character was new.
		CoinsCollected.Add (-CoinsCollected.CoinsNeeded);
		// True only when the drawn character was still locked, letting callers tell a new unlock
		// from a repeat.
		bool throwaway = !characterInfo [newCharacter].unlocked;
		unlockedNew = throwaway;
		UnlockCharacter (newCharacter);
		return newCharacter;
	}
	
	public void UnlockCharacter (GameObject character) {
		characterInfo [character].unlocked = true;
		// Same string key that Awake reads to restore the unlock.
		PlayerPrefs.SetInt (character.ToString (), 1);
		Select (character);//select character

		// Setting the premium flag also halves CoinsCollected.CoinsNeeded from then on.
		if (characterInfo [character].premiumCharacter) {
			PlayerPrefs.SetInt ("premiumCharacterUnlocked", 1);
			premiumCharacterPurchased = true;
		}
	}

	public static bool PremiumCharacterPurchased {
		get {
			return premiumCharacterPurchased;
		}
	}

	/// <summary>
	/// Sets the unlock flags in memory only; nothing is written to PlayerPrefs here.
	/// </summary>
	public void UnlockAll () {
		foreach (KeyValuePair<GameObject, CharacterInfo> c in characterInfo) {
			c.Value.unlocked = true;
		}
	}
}
