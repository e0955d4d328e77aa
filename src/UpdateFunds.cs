/*
 * Shows one currency's balance in a text label and counts it toward the new stored amount whenever
 * a purchase succeeds or the stored data changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UpdateFunds : MonoBehaviour {

	public Text label;
	public string currency;

	private int curValue;
	
	public float duration = 2f;

	void OnEnable () {
		SIS.IAPManager.purchaseSucceededEvent += UpdateValue;
		SIS.DBManager.updatedDataEvent += UpdateValue;

		// The handlers are subscribed even when no database instance exists; in that case the
		// label keeps whatever text it had.
		if(!SIS.DBManager.GetInstance()) return;

		int val = SIS.DBManager.GetFunds(currency);

		// On enable the label jumps straight to the stored value, with no count animation.
		label.text = "" + val;
		curValue = val;
	}

	void OnDisable() {
		SIS.IAPManager.purchaseSucceededEvent -= UpdateValue;
		SIS.DBManager.updatedDataEvent -= UpdateValue;
	}

	// Method called when DBManager sends update event
	void UpdateValue ()
	{
		UpdateValue(null);
	}

	// Method called when IAPManager sends update event
	void UpdateValue(string s) {

		// The coroutine is started by name, so it must also be stopped by name; a new update
		// restarts the count from the value now shown.
		StopCoroutine("CountTo");

		// A coroutine cannot start on an inactive object; OnEnable reads the current value when
		// the object is shown again.
		if(gameObject.activeInHierarchy) StartCoroutine("CountTo", SIS.DBManager.GetFunds(currency));
	}

	// Count up or down to the value provided
	IEnumerator CountTo(int target) {
		int start = curValue;

		float timer = 0f;
		while (timer < duration) {
			float progress = timer / duration;
			// Set the label text to the current value and lerp the value
			curValue = (int)Mathf.Lerp(start, target, progress);
			label.text = "" + curValue;

			yield return null;

			timer += Time.deltaTime;
		}

		// Set the label text to the target value to ensure accuracy
		curValue = target;
		label.text = "" + curValue;


	}
}
