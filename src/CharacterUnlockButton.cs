using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CharacterUnlockButton : MonoBehaviour {
	public Color flashColor;
	public float flashingTime;
	Color flashingColor;
	Color startColor;
	Image image;
	Button button;
	bool flashing;
	void Start () {
		image = GetComponent<Image>();
		button = GetComponent<Button>();
		startColor = image.color;
		if (flashColor != Color.clear) {
			flashingColor = flashColor;
		}
	}
	void OnEnable () {
		flashing = false;
	}
	void Update () {
		if (CoinsCollected.Count >= CoinsCollected.CoinsNeeded) {//if the player can afford it, flash
			if (!flashing) {
				flashing = true;
				button.enabled = true;
				StartCoroutine (FlashingRoutine ());
			}
		} else {//if not, grey out and stop flashing
			flashing = false;
			image.color = Color.grey;
			button.enabled = false;
		}
	}
	IEnumerator FlashingRoutine () {
		while (CoinsCollected.Count >= CoinsCollected.CoinsNeeded) {//while the player has the money for the character
			image.color = image.color == startColor ? flashingColor : startColor;//flash colors
			yield return new WaitForSeconds (flashingTime);
		}
	}
}
