/*
 * A group of clouds that registers itself in a static pool while enabled and recycles itself once
 * every child is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CloudObstacle : MonoBehaviour {
	public GameObject cloud;
	public float variance;
	Transform[] children;
	float[] rotations = {45, 135, -45, -135};
	static List<CloudObstacle> pool;

	/// <summary>
	/// Number of obstacles currently enabled; 0 before any has been enabled.
	/// </summary>
	public static int Count {
		get {
			if (pool == null) {
				return 0;
			} else {
				return pool.Count;
			}
		}
	}

	void Start () {
		// Int Random.Range excludes the maximum, so 0, 1 or 2 clouds are spawned.
		int cloudCount = Random.Range(0,3);
		for (int i = 0; i < cloudCount; i++) {//popluate
			GameObject newCloud = Instantiate(cloud);
			newCloud.GetComponent<Cloud> ().ActiveEyes (false);
			newCloud.transform.SetParent (this.transform);
			newCloud.transform.localPosition = new Vector3(Random.Range(-variance,variance), Random.Range(-variance,variance),0);
		}

		// Caches every descendant except the obstacle itself, so the count in Update covers nested
		// objects too.
		children = GetComponentsInChildren<Transform>()
			.Where(t => t != transform)
			.ToArray();
	}
	void OnEnable () {
		if (pool == null) {
			pool = new List<CloudObstacle>();
		}
		pool.Add (this);
		// On reuse from the pool, every cached child is shown again; children is still null on the
		// very first enable, before Start.
		if (children != null) {
			for (int i = 0; i < children.Length; i++) {//reset children
				children[i].gameObject.SetActive (true);
			}
		}
	}
	void OnDisable () {
		pool.Remove (this);
	}

	void Update () {
		int shownClouds = 0;
		for (int i = 0; i < children.Length; i++) {//count clouds
			if (children[i].gameObject.activeInHierarchy){
				shownClouds++;
			}
		}
		// With no active children, for example when no clouds were spawned, the obstacle is
		// recycled on its first Update.
		if (shownClouds == 0) {
			gameObject.Recycle ();//recyle if hidden
		}


	}
	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.CompareTag("Player")) //if character colides, stop the obstacle and create effects
		{
			StartCoroutine(Stop());
		}
	}
	/// <summary>
	/// Runs until the coroutine is stopped, resetting position every frame.
	/// </summary>
	IEnumerator Stop () {//keep it in place when hitting player
		Vector3 stayPos = this.transform.position;
		while (true) {
			transform.position = stayPos;
			yield return null;
		}
	}
}
