/*
 * Plays the reveal of a newly unlocked character each time the object is enabled. A copy of
 * GameController.ObjectiveCharacter is tinted with the selector's unlocked colour, scaled in and
 * spun by iTween, under an "unlocked" caption. When the spin ends, iTween calls Finished, which
 * waits finishWait seconds, restores the selector's colours and raises e_Finished. Disabling the
 * object hides the caption and destroys the copy, so every enable builds a fresh one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ObjectiveCharacterUnlocker : MonoBehaviour
{
	public delegate void ObjectiveEvent();
	public static event ObjectiveEvent e_Finished;

	public iTween.EaseType easeType;

	public float animTime, finishWait;

	public Text unlockText;

	private GameObject character;

	void OnEnable()
	{
		character = Instantiate(GameController.ObjectiveCharacter);

		var renderers = character.transform.GetComponentsInChildren<Renderer>();
		foreach (var renderer in renderers)
		{
			renderer.material.SetColor("_Color", CharacterSelector.instance.unlockedColor);
		}

		character.SetActive(true);
		character.transform.SetParent(transform);
		character.transform.localPosition = new Vector3(0, 0, -250);
		character.transform.localScale = new Vector3(100, 100, 100);
		iTween.ScaleFrom(character, Vector3.zero, animTime / 2);
		iTween.RotateTo(character, iTween.Hash("time", animTime, "rotation", new Vector3(0, 1585, 0), "easetype", easeType,
			"oncomplete", "Finished", "oncompletetarget", gameObject));

		unlockText.gameObject.SetActive(true);
		unlockText.text = "unlocked\n" + GameController.ObjectiveCharacter.name + "!";
		iTween.ScaleFrom(unlockText.gameObject, Vector3.zero, 0.2f);
	}

	void OnDisable()
	{
		unlockText.gameObject.SetActive(false);
		Destroy(character);
	}

	void Finished()
	{
		StartCoroutine("FinishWait");
	}

	IEnumerator FinishWait()
	{
		yield return new WaitForSeconds(finishWait);
		CharacterSelector.instance.SetUnlockedColors();

		if (e_Finished != null)
			e_Finished();
	}
}
