/*
 * Shows the selected character falling each time this object is re-enabled; the start flag skips
 * the first OnEnable, and every disable destroys the spawned copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FallingCharacter : MonoBehaviour {

	public Transform fallFrom;
	public Transform fallTo;

	public float fallTime;
	public float waitForFall;
	public Color tintColor;

	private GameObject thisChar;



	void OnEnable(){
		if(!start){
			StartCoroutine(FallRoutine());
		}
		start = false;
	}

	void OnDisable(){
		Destroy(thisChar);
	}

	bool start = true;

	IEnumerator FallRoutine(){

		thisChar = Instantiate(CharacterSelector.instance.GetSelectedCharacter()) as GameObject;
		thisChar.transform.SetParent(transform);
		thisChar.transform.localScale = Vector3.one;

		// Tints every renderer except those whose name contains "Eye"; after waitForFall the copy
		// moves to fallFrom and turns to the controller's facing angle.
		List<Material> materials = thisChar.GetComponentsInChildren<Renderer>().Where(r => !r.name.Contains("Eye")).Select<Renderer,Material>(r => r.material ).ToList();
		foreach(Material mat in materials){
			mat.color = tintColor;
		}

		yield return new WaitForSeconds(waitForFall);

		thisChar.transform.position = fallFrom.position;
		thisChar.transform.localRotation = Quaternion.Euler(0,CubeController.FacingRight ? 145:225,0);
	}
}
