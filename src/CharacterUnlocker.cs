using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CharacterUnlocker : MonoBehaviour {
	public GameObject unlockButton;
	public GameObject backButton;
	public Transform cableTransform;
	public Transform clawTransform;
	public Vector2 nameTextPos;
	public Vector3 clawLocalPos;
	public Vector3 groundLocalPos;
	public GameObject puffOfSmoke;
	public GameObject moneyCat;
	public delegate void CharacterUnlockEvent ();
	public static CharacterUnlockEvent e_CharacterUnlocked;

	public static CharacterUnlocker instance = null;
	static bool unlockInProgress;
	public static bool UnlockInProgress {//static flag to make sure stuff isnt so weird when someone is trying to unlock an animating character
		get {
			return unlockInProgress;
		}
	}
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		if (!unlockInProgress) {
			if (CoinsCollected.Count >= CoinsCollected.CoinsNeeded) {
				unlockButton.SetActive (true);
			} else {
				unlockButton.SetActive (false);
			}
		}
		moneyCat.SetActive (CharacterSelector.PremiumCharacterPurchased);
	}

	public void Unlock () {
		unlockInProgress = true;
		unlockButton.SetActive (false);
        backButton.SetActive(false);
        Claw.Animate();
	}

	public void AnimateUnlockedCharacter(GameObject unlockedCharacter, bool withCage){
		if (withCage) Instantiate (CharacterSelector.instance.cagePrefab).transform.SetParent (unlockedCharacter.transform, false);
		StartCoroutine (UnlockRoutine (unlockedCharacter, withCage));
	}

	IEnumerator UnlockRoutine (GameObject animateChar, bool withCage) {
		//reveal character on crane hook
		animateChar.SetActive (true);
		animateChar.transform.localScale = Vector3.one;
		animateChar.transform.localRotation = Quaternion.Euler(0,170,0);
		animateChar.transform.SetParent (clawTransform);
		while (Claw.IsAnimating()) {
			animateChar.transform.localPosition = clawLocalPos;
			yield return null;
		}
		//put them down on the ground
		LeanTween.moveLocal (animateChar, new Vector3 (groundLocalPos.x, groundLocalPos.y, groundLocalPos.z), 1.5f).setEase (LeanTweenType.easeOutBounce);
		yield return new WaitForSeconds (1.5f);//wait for that to complete
		if (withCage) {
			GameObject cage = animateChar.transform.FindChild ("Cage(Clone)").gameObject;
			GameObject smoke = Instantiate (puffOfSmoke);
			smoke.transform.position = cage.transform.position + new Vector3 (0, -.4f, 0);//smoke puff
			yield return new WaitForSeconds (.3f);
			//reveal character process/sounds
			if (e_CharacterUnlocked != null) {
				e_CharacterUnlocked ();
			}
			string name = animateChar.name;
			name = name.Replace ("(Clone)", string.Empty);
			NewGUI.instance.NewFloatingText (new Vector2 (Screen.width * nameTextPos.x, Screen.height * nameTextPos.y), "UNLOCKED " + name + "!",1.7f);//make floating text
			yield return new WaitForSeconds (.5f);
			cage.SetActive (false);
		}
		yield return new WaitForSeconds (2);
		if (CoinsCollected.Count < CoinsCollected.CoinsNeeded) {//if they still dont have enough for another unlock(could happen if adding coins for a diamond purchase)
			NewGUI.SetState (NewGUI.State.MainMenu);//go back to menu
		}
		Destroy (animateChar);//get rid of character
		backButton.SetActive (true);
		unlockInProgress = false;
		CharacterSelector.instance.SetUnlockedColors ();//need to call this again since the un-pooled character (which im doing these final things too) is different
	}
}
