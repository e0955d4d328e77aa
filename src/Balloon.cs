/*
 * A pooled balloon hazard that stuns the player through IStun and can carry a coin. Each enable
 * adds it to a static pool, gives it a random colour, may attach a held coin under child 4, and
 * after a frame shows a rope drawn through ropeNodes every Update. Squash releases the coin and
 * plays a stretch animation that scales away from the start scale and back. MiniSquash plays the
 * stretch without releasing the coin. The other IStun getters return fixed stun values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Balloon : MonoBehaviour, IStun {
	public float stunAmount;
	public float squishSpeed;
	private int lastPoint;
	public LineRenderer ropeRenderer;
	public float noOfRopePoints;
	private Vector3 startScale;
	private float ropeUnit;
	public GameObject[] ropeNodes;
	public GameObject ropeNode;
	public float ropeLength;
	private GameObject balloon;
	public float massScale;
	public float startPointPos;
	public Material balloonMaterial;
	public bool hasCoin;
	public GameObject rigidCoin;
	public GameObject redCoin;
	private GameObject ourCoin;
	public GameObject finalRopeNode;
	private GameObject lastCoin;
	public Material mat1;
	public Material mat2;
	private bool dropped;
	public bool specialLoon;
	/// <summary>
	/// Holds every enabled balloon: OnEnable adds and OnDisable removes. Count is 0 before the
	/// first enable.
	/// </summary>
	private static List<Balloon> pool;
	public Color[] balloonColors;
	public float stunTime;
	IEnumerator HorizontalSquashInstance;
	IEnumerator VerticalSquashInstance;

	public static int Count
	{
		get
		{
			return pool == null ? 0 : pool.Count;
		}
	}

	public float GetStunTime () {
		return stunTime;
	}

	/// <summary>
	/// startScale is captured once here, and both squash coroutines return to it.
	/// </summary>
	void Start () {
		startScale = transform.localScale;
		balloon = gameObject;
		lastPoint = (int) noOfRopePoints;
		ropeRenderer.enabled = false;
		balloonMaterial = transform.GetChild (0).GetChild (0).GetComponent<Renderer> ().material;
		balloonMaterial.SetColor ("_Tint", balloonColors [Random.Range (0, balloonColors.Length)]);
		ropeRenderer.SetVertexCount ((int) noOfRopePoints);
		ropeRenderer.material = mat1;
		dropped = false;
	}
	private void OnEnable() {
		if (pool == null) {
			pool = new List<Balloon>();
		}
		pool.Add(this);
		dropped = false;
		ropeRenderer.material = mat1;
		balloonMaterial = transform.GetChild (0).GetChild (0).GetComponent<Renderer> ().material;
		balloonMaterial.color = balloonColors [Random.Range (0, balloonColors.Length)];
		ropeRenderer.enabled = false;
		// Random.value lies in 0..1, so about 70% of ordinary balloons carry a coin. Special
		// balloons always do.
		hasCoin = Random.value > 0.3f ? true : false;
		if (specialLoon) {
			hasCoin = true;
		}
		StartCoroutine(OnEnabled());
	}

	/// <summary>
	/// The coin is spawned once per balloon and reused on later enables, because ourCoin is kept.
	/// It stays kinematic and a trigger, held at child 4, until DropCoin. The rope appears after
	/// the frame ends with mat1 and switches to mat2 half a second later.
	/// </summary>
	IEnumerator OnEnabled () {
		if (hasCoin && !specialLoon) {
			lastCoin = finalRopeNode;
			if (ourCoin == null) {
				ourCoin = rigidCoin.Spawn();
				ourCoin.GetComponent<CircleCollider2D>().isTrigger = true;
			}
			if (transform.GetChild(4) != null) {
				ourCoin.transform.parent = transform.GetChild(4);
			}
			ourCoin.transform.localPosition = Vector3.zero;
			ourCoin.GetComponent<Rigidbody2D>().isKinematic = true;
		}

		if (specialLoon) {
			lastCoin = finalRopeNode;
			if (ourCoin == null) {
				ourCoin = redCoin.Spawn();
				ourCoin.GetComponent<CircleCollider2D>().isTrigger = true;
			}
			if (transform.GetChild(4) != null) {
				ourCoin.transform.parent = transform.GetChild(4);
			}
			ourCoin.transform.localPosition = Vector3.zero;
			ourCoin.GetComponent<Rigidbody2D>().isKinematic = true;
		}
		ropeRenderer.material = mat1;
		yield return new WaitForEndOfFrame();
		ropeRenderer.enabled = true;
		lastPoint = (int) noOfRopePoints;
		ropeRenderer = gameObject.GetComponent<LineRenderer>();
		ropeRenderer.SetVertexCount((int)noOfRopePoints);
		yield return new WaitForSeconds (0.5f);
		ropeRenderer.material = mat2;
	}

	/// <summary>
	/// Stopping coroutines here prevents a pending mat2 swap from running after the balloon is
	/// pooled away.
	/// </summary>
	void OnDisable () {
		ropeRenderer.material = mat1;
		StopAllCoroutines ();
		pool.Remove(this);
	}

	/// <summary>
	/// Turns the held coin into a falling, solid body. dropped is set only when a coin exists.
	/// </summary>
	void DropCoin () {
		if (ourCoin != null) {
			ourCoin.GetComponent<Rigidbody2D>().isKinematic = false;
			ourCoin.GetComponent<CircleCollider2D>().isTrigger = false;
			dropped = true;
		}
	}

	/// <summary>
	/// Stops both squash coroutines first, so only one scale animation changes the balloon at a
	/// time. Unlike Squash, it does not release the coin.
	/// </summary>
	public void MiniSquash (Collectible.Direction miniSquashDirection) {
		if (miniSquashDirection == Collectible.Direction.left || miniSquashDirection == Collectible.Direction.right) {
			if (HorizontalSquashInstance != null) {
				StopCoroutine (HorizontalSquashInstance);
			}
			if (VerticalSquashInstance != null) {
				StopCoroutine (VerticalSquashInstance);
			}
			HorizontalSquashInstance = HorizontalSquash ();
			StartCoroutine (HorizontalSquashInstance);
		} else {
			if (HorizontalSquashInstance != null) {
				StopCoroutine (HorizontalSquashInstance);
			}
			if (VerticalSquashInstance != null) {
				StopCoroutine (VerticalSquashInstance);
			}
			VerticalSquashInstance = VerticalSquash ();
			StartCoroutine (VerticalSquashInstance);
		}
	}

	/// <summary>
	/// Vertex i follows ropeNodes[i], so ropeNodes needs at least noOfRopePoints entries.
	/// </summary>
	void RenderRope () {
		if (ropeRenderer.enabled) {
			for (int i = 0; i < noOfRopePoints; i++) {
				ropeRenderer.SetPosition (0, transform.position);
				ropeRenderer.SetVertexCount ((int) noOfRopePoints);
				ropeRenderer.SetPosition (i, ropeNodes [i].transform.position);
			}
		}
	}

	void Update () {
		RenderRope ();
	}

	public float GetSkipTime () {
		return 0f;
	}

	public float GetStunAmount () {
		return stunAmount;
	}

	public bool DoubleJeopardy () {
		return true;
	}

	public void Squash (CubeController.Direction squashDirection) {
		DropCoin ();
		if (squashDirection == CubeController.Direction.left || squashDirection == CubeController.Direction.right) {
			if (HorizontalSquashInstance != null) {
				StopCoroutine (HorizontalSquashInstance);
			}
			if (VerticalSquashInstance != null) {
				StopCoroutine (VerticalSquashInstance);
			}
			HorizontalSquashInstance = HorizontalSquash ();
			StartCoroutine (HorizontalSquashInstance);
		} else {
			if (HorizontalSquashInstance != null) {
				StopCoroutine (HorizontalSquashInstance);
			}
			if (VerticalSquashInstance != null) {
				StopCoroutine (VerticalSquashInstance);
			}
			VerticalSquashInstance = VerticalSquash ();
			StartCoroutine (VerticalSquashInstance);
		}
	}

	/// <summary>
	/// Narrows x to 0.85 and stretches y to 1.15 of the start scale, then eases back. For a start
	/// scale of (1,1,1), the target is (0.85,1.15,1). Each frame moves at most deltaTime *
	/// squishSpeed toward the target, and MoveTowards lands exactly on it, so both loops end.
	/// </summary>
	IEnumerator HorizontalSquash () {
		Vector3 stretchScale = new Vector3 (startScale.x * 0.85f, startScale.y * 1.15f, startScale.z);
		while (transform.localScale != stretchScale) {
			transform.localScale = Vector3.MoveTowards (transform.localScale, stretchScale, Time.deltaTime * squishSpeed);
			yield return null;
		}
		while (transform.localScale != startScale) {
			transform.localScale = Vector3.MoveTowards (transform.localScale, startScale, Time.deltaTime * squishSpeed);
			yield return null;
		}
	}
	
	/// <summary>
	/// The mirror of HorizontalSquash: it widens x to 1.15 and flattens y to 0.85, then returns to
	/// the start scale.
	/// </summary>
	IEnumerator VerticalSquash () {
		Vector3 squashScale = new Vector3 (startScale.x * 1.15f, startScale.y * 0.85f, startScale.z);
		while (transform.localScale != squashScale) {
			transform.localScale = Vector3.MoveTowards (transform.localScale, squashScale, Time.deltaTime * squishSpeed);
			yield return null;
		}
		while (transform.localScale != startScale) {
			transform.localScale = Vector3.MoveTowards (transform.localScale, startScale, Time.deltaTime * squishSpeed);
			yield return null;
		}
	}
}
