/*
 * A cloud that, when it collides with anything tagged Hazard, shrinks away, spawns a dissipate
 * effect and raises e_CloudDead.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	public delegate void CloudEvent ();
	public static event CloudEvent e_CloudDead;
	static float rotSpeed;
	public float rotateSpeed;

	public GameObject dissipatePrefab;
	public GameObject eyes;
	Vector3 startCache;
	bool leftRight;
	float leftRiNo;

	void Start () {
		leftRiNo = Random.Range(0f, 10f);
		if (leftRiNo > 4.5f){
			leftRight = true;
		}

		startCache = Random.rotation.eulerAngles.normalized;
		float scaleDisturb = Random.Range(1f, 1.08f);
	}

	void OnDisable () {
		// Restores the eyes on disable, so a reused cloud starts with eyes shown even if they were
		// hidden.
		ActiveEyes(true);
	}

	public void ActiveEyes(bool active){
		if (eyes != null) {
			eyes.SetActive (active);
		}
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.CompareTag("Hazard"))
		{
			LeanTween.scale(this.gameObject, new Vector3(0,0,0), .1f).setEase(LeanTweenType.easeOutQuad);
			Instantiate(dissipatePrefab, transform.position, Quaternion.identity);
			if(e_CloudDead != null){
				e_CloudDead();
			}
			// Disabling the collider stops later hazard hits from raising e_CloudDead again.
			GetComponent<Collider2D>().enabled = false;
		}
	}
}
