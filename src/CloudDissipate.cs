/*
 * Pins a spawned effect to a fixed z depth and destroys it after lifetime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CloudDissipate : MonoBehaviour {
	public float lifetime;
	public float zPosition;


	void Start () {
		transform.position = new Vector3 (transform.position.x, transform.position.y, zPosition);
		StartCoroutine (KillRoutine());
	}

	IEnumerator KillRoutine () {
		yield return new WaitForSeconds(lifetime);
		Destroy(this.gameObject);
	}
}
