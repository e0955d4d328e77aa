/*
 * Rocket hazard: enabled instances sit in a static list, and each enable resets the collider and
 * headlight, then runs a chain of coroutines. After the frame ends, the rocket is shifted down and
 * to z 40 and the headlight is laid out. Once its y reaches expandPointY, it spawns cloud
 * particles, starts an endless two-coin blast and fades the headlight. Along the way it raises
 * e_RocketPass once and e_coinFart on every blast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour, IStun
{
	public float stunAmount;
	public float stunTime;
	public float squishSpeed;
	public LineRenderer headlight;
	float fromValue;
	float endWidth;
	bool gotBig;

	public int noOfLines;
	public float headlightExpandTime;
	public float headlightYPosOffset;
	public float segmentLength;
	public float spawnBackOffset;

	public float startSourceWidth;
	public float startEndWidth;

	public float endSourceWidth;
	public float endEndWidth;

	public float currentSource;
	public float currentEnd;
	public float fadeOutSpeed;

	float headlightAlpha;

	Color startColor;

	public float expandPointY;

	public delegate void RocketEvent();
	public static event RocketEvent e_RocketIncoming;
	public static event RocketEvent e_RocketPass;
	public static event RocketEvent e_coinFart;

	public GameObject rigidCoin;
	GameObject ourCoinOne;
	GameObject ourCoinTwo;
	GameObject ourCoinThree;

	public Transform coinLeftPos;
	public Transform coinMidPos;
	public Transform coinRightPos;

	Collider2D collider;

	public float coinForce;
	public float coinBlastFrequency;

	public GameObject cloudParticles;

	public float yCloudParticlesOffset;

	/// <summary>
	/// Number of currently enabled rockets; this is 0 before any rocket has been enabled, while the
	/// list is still null.
	/// </summary>
	public static int Count { get { if (pool != null) return pool.Count; else return 0; } }
	static List<Rocket> pool;

	void Awake()
	{
		headlight = gameObject.GetComponent<LineRenderer>();
	}

	void Start()
	{
		headlight.useWorldSpace = false;

		startColor = headlight.material.color;


		collider = GetComponent<Collider2D>();
	}

	void OnEnable()
	{
		headlight.enabled = false;

		headlight.SetWidth(startSourceWidth, startEndWidth);

		// OnEnable runs before Start on the first activation, so the collider is fetched here if
		// Start has not cached it yet.
		if(collider == null)
			collider = GetComponent<Collider2D>();

		// Undoes an earlier Squash, so a reused rocket collides solidly again.
		collider.isTrigger = false;

		if (pool == null)
			pool = new List<Rocket>();
		pool.Add(this);

		gotBig = false;

		headlight.enabled = true;

		StartCoroutine(Enabled());
	}

	void OnDisable()
	{
		pool.Remove(this);
	}

	IEnumerator Enabled()
	{
		yield return new WaitForEndOfFrame();

		transform.position = new Vector3(transform.position.x, transform.position.y - spawnBackOffset, 40);

		headlight.material.SetColor("_Tint", startColor);

		RenderLight();

		StartCoroutine(HeadLight());
	}

	/// <summary>
	/// Points run straight up in local space once Start turns off useWorldSpace: with offset 1,
	/// segmentLength 2 and noOfLines 3 they sit at y = 1, 3 and 5.
	/// </summary>
	void RenderLight()
	{
		headlight.SetVertexCount(noOfLines);

		for (int i = 0; i < noOfLines; i++)
		{
			headlight.SetPosition(i, new Vector3(0, headlightYPosOffset + (segmentLength * i), 0));
		}
	}

	IEnumerator CoinBlast()
	{
		while (true)
		{
			// Subtracting (-1, -0.3, 0) moves each spawn point 1 right and 0.3 up. The two coins
			// are then pushed apart horizontally, and the loop repeats until this object's
			// coroutines stop.
			ourCoinOne = ObjectPoolExtensions.Spawn(rigidCoin, coinLeftPos.position - new Vector3(-1, -0.3f, 0));
			ourCoinThree = ObjectPoolExtensions.Spawn(rigidCoin, coinRightPos.position - new Vector3(-1, -0.3f, 0));

			ourCoinOne.GetComponent<Rigidbody2D>().AddForce(Vector2.left * coinForce);
			ourCoinThree.GetComponent<Rigidbody2D>().AddForce(Vector2.right * coinForce);

			if (e_coinFart != null)
				e_coinFart();


			yield return new WaitForSeconds(coinBlastFrequency);
		}
	}

	IEnumerator HeadLight()
	{
		headlight.SetWidth(startSourceWidth, startEndWidth);

		// Polls once per frame; nothing further happens until the rocket's own y rises to
		// expandPointY.
		while (transform.position.y < expandPointY)
		{
			yield return null;
		}

		Instantiate(cloudParticles, new Vector3(transform.position.x, transform.position.y + yCloudParticlesOffset, transform.position.z - 3), Quaternion.identity);

		StartCoroutine(CoinBlast());
		StartCoroutine(ApplyHeadlight());
	}

	IEnumerator ApplyHeadlight()
	{
		float time = 0;

		if (e_RocketPass != null)
			e_RocketPass();

		while (time < headlightExpandTime)
		{
			// number runs from -1 to 0, so 1 - |number| equals time / headlightExpandTime and
			// alpha falls from 0.501 toward 0; halfway through it is about 0.25.
			float number = (time / headlightExpandTime) - 1;
			time += Time.deltaTime;

			headlight.material.color = new Color(1, 0.576f, 0, Mathf.Lerp(0.501f, 0, 1 - Mathf.Abs(number)));

			yield return null;
		}

		headlight.material.color = new Color(1, 0.576f, 0, 0);
		yield break;


	}

	public void UpdateSourceHeadlightWidth(float newValue)
	{
		currentSource = newValue;
	}

	public void UpdateEndHeadlightWidth(float newValue)
	{
		currentEnd = newValue;
	}

	public void UpdateHeadlightAlpha(float newValue)
	{
		headlightAlpha = newValue;
	}

	public void MiniSquash(Collectible.Direction miniSquashDirection)
	{
		if (miniSquashDirection == Collectible.Direction.left || miniSquashDirection == Collectible.Direction.right)
		{

		}
	}

	public void Squash(CubeController.Direction squashDirection)
	{
		// As a trigger the squashed rocket no longer blocks other colliders; OnEnable turns this
		// back off.
		collider.isTrigger = true;
	}

	public float GetSkipTime()
	{
		return 0;
	}

	public float GetStunTime()
	{
		return stunTime;
	}

	public float GetStunAmount()
	{
		return stunAmount;
	}

	public bool DoubleJeopardy()
	{
		return false;
	}
}
