/*
 * Moves a cloud toward negative local x and, once it passes resetXPosition, puts it back at
 * startXPosition. Scrolling stops when a game starts and resumes with a new random speed when it
 * ends. Each run of the coroutine starts the next one, and cloudRoutine always holds the latest
 * run so StopClouds can halt it.
 */
using UnityEngine;
using System.Collections;

public class AmbientCloud : MonoBehaviour {

	public float resetXPosition;
	public float startXPosition;
	public float scrollSpeed;
	float actualSpeed;
	Coroutine cloudRoutine;
	

	void Awake()
	{	

		cloudRoutine = StartCoroutine(CloudAnimate());

		GameController.e_StartGame += new GameController.GameControllerEvent(StopClouds);
		GameController.e_EndGame += new GameController.GameControllerEvent(StartClouds);


		// Example: a scrollSpeed of 1 and a random value of -3 give -4, so the cloud moves 4 units
		// per second toward negative x.
		actualSpeed = (-scrollSpeed + Random.Range(-2.0f,-5.0f));
	}



	// Use this for initialization
	void Start () {
		// Puts each cloud at a random depth between 15 and 30 so that clouds layer differently.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, (Random.Range(15.0f, 30.0f)));
	}

	void StartClouds()
	{
		actualSpeed = (-scrollSpeed + Random.Range(-2.0f,-5.0f));
		// The running coroutine is stopped first so that two runs never move the same cloud at
		// once.
		StopClouds();
		cloudRoutine = StartCoroutine(CloudAnimate());
	}
	
	void StopClouds()
	{
		if (cloudRoutine != null) StopCoroutine(cloudRoutine);
	}

	IEnumerator CloudAnimate () {
		while(transform.localPosition.x > resetXPosition)
		{
			
			// Moving toward negative infinity always covers the full step, which is -actualSpeed
			// times the frame time.
			transform.localPosition = new Vector3(Mathf.MoveTowards(transform.localPosition.x, Mathf.NegativeInfinity, Time.deltaTime*-actualSpeed), transform.localPosition.y, transform.localPosition.z);

			yield return null;
		}
		transform.localPosition = new Vector3(startXPosition, transform.localPosition.y, transform.localPosition.z);

		StartAgain();
	}

	void StartAgain()
	{
		cloudRoutine = StartCoroutine(CloudAnimate());
	}
	// Update is called once per frame
	void Update () {
	
	}

}
