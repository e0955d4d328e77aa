/*
 * Drives the player character as a coroutine state machine: FSM repeatedly copies the static
 * nextState into currentState and runs the coroutine whose name matches that state, waiting until
 * it finishes. Each state coroutine loops until nextState changes, so SetState, collisions and the
 * Jumping loop itself switch states by writing nextState. Jumping builds an impulse that
 * FixedUpdate applies while the state lasts. Collisions with IStun objects compute a stun
 * direction and strength for Stunned, and environment or hazard hits start the shock flicker and
 * Gameover. State, facing and electrocution flags are static, and static events announce jumps,
 * bounces, hazards and death.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class CubeController : MonoBehaviour {
	public float jumpTimer;
	public float jumpPower;
	public float squishSpeed;
	public float turnSpeed;
	/// <summary>
	/// Blend between a purely horizontal (0) and purely vertical (1) jump direction in Jumping; 0.5
	/// gives a 45 degree launch.
	/// </summary>
	[Range(0,1)]
	public float horizontalToVertical;

	/// <summary>
	/// Recomputed each frame by Jumping and added by FixedUpdate on every physics step while the
	/// state is Jumping.
	/// </summary>
	private Vector3 jumpVelocity = Vector3.zero;
	private bool hasCalled;
	private bool planeHit;

	public bool PlaneHit {
		get { return planeHit; }
	}

	/// <summary>
	/// Starts at Inactive, so the first FSM pass runs Inactive; a transition is a write here that
	/// the running state coroutine notices on its next frame.
	/// </summary>
	private static State nextState = State.Inactive;
	private static State currentState;

	public static State CurrentState{
		get { return currentState; }
	}

	/// <summary>
	/// Jumping flips this at the end of each completed jump, and side stuns set it.
	/// </summary>
	private static bool facingRight = true;

	public static bool FacingRight {
		get { return facingRight; }
	}
	private static bool electrocuting;

	public static bool Electrocuting {
		get { return electrocuting; }
	}

	private Vector3 startScale;
	private Vector3 startPosition;
	/// <summary>
	/// Maps each child renderer's material instance to its colour, captured in SetCharacter;
	/// Gameover flashes and greys these materials and later restores them from the stored values.
	/// </summary>
	private Dictionary<Material, Color> materials;

	private Rigidbody2D rigidbody;

	public ParticleSystem jumpParticles;

	public GameObject currentCharacter;
	private CharacterScript currentCharacterScript;

	public static CubeController instance {get; private set;}

	public float stunTime;

	public Color unlockedColor;


	/// <summary>
	/// Registers as the static instance, records the spawn position for ResetPosition and the
	/// body's gravity scale, which stuns and death restore, and subscribes to character selection.
	/// </summary>
	private void Awake (){
		instance = this;
		rigidbody = GetComponent<Rigidbody2D>();
		startPosition = transform.position;
		gravityScale = rigidbody.gravityScale;
		CharacterSelector.e_SelectCharacter += UpdateCharacter;

		currentCharacterScript = currentCharacter.GetComponent<CharacterScript>();

		StartCoroutine(CharacterUpdater());

	}

	void UpdateCharacter(GameObject bleh){
		StartCoroutine(CharacterUpdater());
	}

	/// <summary>
	/// Waits until the end of the frame, then takes the CharacterScript from whatever
	/// currentCharacter is at that point; if that object has none, the previous reference is kept.
	/// </summary>
	IEnumerator CharacterUpdater(){
		yield return new WaitForEndOfFrame();

		if(currentCharacter.GetComponent<CharacterScript>() != null){
			currentCharacterScript = currentCharacter.GetComponent<CharacterScript>();
		}
	}

	private void Start () {
		// Taken once; Jumping resets the model to this scale before each squish.
		startScale = currentCharacter.transform.localScale;
		StartCoroutine(FSM());
	}

	private void Update () {

		if(currentState != State.Gameover){
			// Turns the model at most turnSpeed degrees per second toward 145 degrees about Y when
			// facing right or 225 when facing left; with turnSpeed 180 at 60 fps that is 3 degrees
			// per frame. Skipped in Gameover, which sets its own angle.
			currentCharacter.transform.localRotation = Quaternion.RotateTowards(currentCharacter.transform.localRotation, Quaternion.Euler(0, facingRight ? 145 : 225, 0), Time.deltaTime * turnSpeed);
		}
	}
	private IEnumerator SquishInstance;
	/// <summary>
	/// Replaces the model with a new instance of prefab under this object at local offset (0,0,-5),
	/// captures material colours, tints every child renderer with unlockedColor, and if the prefab
	/// has Attributes, raises e_SetAttributes and attaches its extraStuff to the new model.
	/// </summary>
	public void SetCharacter(GameObject prefab){
		Destroy(currentCharacter);

		currentCharacter = Instantiate(prefab) as GameObject;
		currentCharacter.SetActive(true);
		currentCharacterScript = currentCharacter.GetComponent<CharacterScript>();

		currentCharacter.transform.SetParent(transform);
		currentCharacter.transform.localScale = Vector3.one;
		currentCharacter.transform.localPosition = new Vector3(0,0,-5);
		currentCharacter.transform.localRotation = Quaternion.identity;
		// The stored colours are read before the unlockedColor tint below, so Gameover restores
		// the colours from before that tint.
		materials = GetComponentsInChildren<Renderer>().Select(r => r.material).ToDictionary(m => m, m => m.color);

		Attributes att = prefab.GetComponent<Attributes>();

		Renderer[] rends = transform.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in rends){
			r.material.SetColor("_Color", unlockedColor);
		}

		if(att != null){
			
			if(e_SetAttributes != null){
				e_SetAttributes(att);
			}
			if(att.extraStuff != null){
				GameObject thing = Instantiate(att.extraStuff) as GameObject;
				thing.transform.SetParent(currentCharacter.transform);

				thing.transform.localPosition = Vector3.zero;
				thing.transform.localRotation = Quaternion.identity;
			}
		}
	}

	public delegate void AttributesEvent(Attributes attributes);

	public static event AttributesEvent e_SetAttributes;

	private float skipTime;
	/// <summary>
	/// Endless flicker of the shock mesh every 0.1 seconds: mesh 0, then meshes 1 and 2 in an order
	/// chosen by randomCache, which is re-rolled after each such run. It stops only through
	/// EndLightning, which can stop it by name because it is started with the string overload.
	/// </summary>
	private IEnumerator ShockRoutine(){

		while (true) {
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = shockMeshes[0];
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = (randomCache) ? shockMeshes[1]:shockMeshes[2];
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = (randomCache) ? shockMeshes[2]:shockMeshes[1];
			randomCache = (Random.value >0.5) ? true : false;
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = shockMeshes[0];
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = (randomCache) ? shockMeshes[1]:shockMeshes[2];
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = (randomCache) ? shockMeshes[2]:shockMeshes[1];
			randomCache = (Random.value >0.5) ? true : false;
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = shockMeshes[0];
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = (randomCache) ? shockMeshes[1]:shockMeshes[2];
			yield return new WaitForSeconds(0.1f);
			shockFilter.mesh = (randomCache) ? shockMeshes[2]:shockMeshes[1];

		}
	}

	private IEnumerator ShockRoutineInstance;
	private IEnumerator IsElectricInstance;

	/// <summary>
	/// Skips one frame before testing the flag, then waits while electrocuting stays true and calls
	/// EndLightning once it is cleared.
	/// </summary>
	private IEnumerator IsElectric(){
		yield return null;
		while (electrocuting) {
			yield return null;
		}
		EndLightning();
	}

	private bool randomCache;

	private float stunAmount;
	private Direction stunDirection;

	private float gravityScale;

	public float afterDeathTime;

	public MeshFilter shockFilter;
	public Mesh[] shockMeshes;

	private void EndLightning() {
		StopCoroutine ("ShockRoutine");
		shockFilter.mesh = null;
	}

	/// <summary>
	/// Added on every physics step rather than once, so the push keeps acting while the controls
	/// are held and its size fades.
	/// </summary>
	private void FixedUpdate(){
		if(currentState == State.Jumping){
			rigidbody.AddForce(new Vector2(jumpVelocity.x, jumpVelocity.y), ForceMode2D.Impulse);
		}
	}
	/// <summary>
	/// Only queues the state; the running state coroutine sees it on its next frame, and FSM then
	/// starts the matching coroutine.
	/// </summary>
	public static void SetState(State newState){
		nextState = newState;
	}

	public delegate void CubeEvent();
	public delegate void BounceEvent(BounceType type);

	public static event CubeEvent e_HazardCollision;
	public static event CubeEvent e_Jump;
	public static event CubeEvent e_StunHazardLoon;
	public static event CubeEvent e_StunHazardPlane;
	public static event CubeEvent e_StunHazardRocket;
	public static event CubeEvent e_Dead;
	public static event BounceEvent e_Bounced;

	/// <summary>
	/// Squashes the model (x 1.25, y 0.75), then stretches it (x 0.75, y 1.25), then returns it,
	/// moving at squishSpeed units per second; from a unit scale the squash target is (1.25, 0.75,
	/// 1).
	/// </summary>
	private IEnumerator JumpSquish(){


		Vector3 charStartScale = currentCharacter.transform.localScale;
		Vector3 stretchScale = new Vector3(charStartScale.x * 0.75f, charStartScale.y * 1.25f, charStartScale.z);
		Vector3 squashScale = new Vector3(charStartScale.x * 1.25f, charStartScale.y * 0.75f, charStartScale.z);

		while(currentCharacter.transform.localScale != squashScale){
			currentCharacter.transform.localScale = Vector3.MoveTowards(currentCharacter.transform.localScale, squashScale, Time.deltaTime * squishSpeed);
			yield return null;
		}
		while(currentCharacter.transform.localScale != stretchScale){
			currentCharacter.transform.localScale = Vector3.MoveTowards(currentCharacter.transform.localScale, stretchScale, Time.deltaTime * squishSpeed);
			yield return null;
		}
		while(currentCharacter.transform.localScale != startScale){
			currentCharacter.transform.localScale = Vector3.MoveTowards(currentCharacter.transform.localScale, charStartScale, Time.deltaTime * squishSpeed);
			yield return null;
		}

	}

	/// <summary>
	/// StartCoroutine is given the enum name, so every State member needs a coroutine method of the
	/// same name; yielding on it holds the loop until that state ends.
	/// </summary>
	IEnumerator FSM(){
		while(true){
			currentState = nextState;
			yield return StartCoroutine(currentState.ToString());
		}
	}

	IEnumerator Idle(){
		while(nextState == State.Idle){
			yield return null;
		}
	}

	IEnumerator Jumping(){
		// Restores gravity and clears velocity so every jump starts from rest, even one taken
		// mid-fall or right after a stun.
		rigidbody.gravityScale = gravityScale;

		rigidbody.velocity = Vector3.zero;
		GetComponent<AudioSource>().Play();
		// Stops a squish still running from an earlier jump so two of them do not fight over the
		// scale.
		if(SquishInstance != null){
			StopCoroutine (SquishInstance);
		}


		currentCharacter.transform.localScale = startScale;
		SquishInstance = JumpSquish();
		StartCoroutine(SquishInstance);

		float timer = 0;
		hasCalled = false;

		// Example: horizontalToVertical 0.5 and jumpPower 10 give (0.5, 0.5), normalised and
		// scaled to about (7.07, 7.07), mirrored to (-7.07, 7.07) when facing left.
		Vector3 jumpDirection = Vector3.Lerp(Vector3.right, Vector3.up, horizontalToVertical);
		jumpDirection = jumpDirection.normalized * jumpPower;
		jumpDirection = (facingRight) ? jumpDirection : new Vector3(-jumpDirection.x, jumpDirection.y, jumpDirection.z);

		int frameDelay = 0;

		if(e_Jump != null){
			e_Jump();
		}

		// If a stun or death is requested mid-jump, the loop just exits, so facing is not flipped.
		while(nextState == State.Jumping){

			// While held and within jumpTimer, the impulse fades linearly to zero, reaching half
			// strength at half of jumpTimer. Releasing or timing out returns the animation, flips
			// facing for the next jump and requests Idle.
			if(timer <= jumpTimer && GameController.ControlsPressed){

				// Particles come once, on the third frame of the jump, and only if the controls
				// are still held then.
				if(frameDelay == 2 && jumpParticles != null){
					jumpParticles.Emit(5);
				}
				jumpVelocity = Vector3.Lerp(jumpDirection, Vector3.zero, timer / jumpTimer);
				if(!hasCalled){
					CallJump();
					hasCalled = true;
				}
			}else{
				CallJump();
				if(currentCharacterScript != null){
					currentCharacterScript.ReturnAnimation();
				}
				facingRight = !facingRight;
				nextState = State.Idle;
			}
			frameDelay ++;
			timer += Time.deltaTime;
			yield return null;
		}
	}

	private void CallJump(){
		if(currentCharacterScript != null){
			currentCharacterScript.AnimateBody();
		}
	}

	/// <summary>
	/// Holds the body kinematic and upright until another state is requested, then hands it back to
	/// physics.
	/// </summary>
	IEnumerator Inactive(){
		rigidbody.isKinematic = true;

		float gravity = rigidbody.gravityScale;
		rigidbody.rotation = 0;
		while(nextState == State.Inactive){
			yield return null;
		}
		rigidbody.isKinematic = false;

	}

	/// <summary>
	/// Set when a stun collision arrives during Stunned, so the running pass ends early and Stunned
	/// runs again with the newly stored values.
	/// </summary>
	bool stunAgain;

	void StunAgain(){
		stunAgain = true;
	}

	/// <summary>
	/// Freezes the body for skipTime with electrocuting set, then launches it along a velocity
	/// chosen by stunDirection and spins it one full turn over stunTime.
	/// </summary>
	IEnumerator Stunned(){
		Vector2 velocity = rigidbody.velocity;
		rigidbody.gravityScale = 0;
		rigidbody.velocity = Vector2.zero;
		rigidbody.rotation = 0;

		electrocuting = true;
		yield return new WaitForSeconds(skipTime);

		electrocuting = false;
		rigidbody.gravityScale = gravityScale;
		Vector2 forceDirection = Vector2.zero;
		// Example with stunAmount 10: right gives (10, 5) and faces left, left gives (-10, 5) and
		// faces right, top gives (±6, 15), bottom gives (±10, -5).
		switch(stunDirection){
			case(Direction.top):
				float xVel = 0;
			if(currentState == State.Jumping){
					xVel = (facingRight) ? stunAmount : -stunAmount;
				}else{
					xVel = (facingRight) ? -stunAmount : stunAmount;
				}

			forceDirection = new Vector2(xVel * 0.6f, stunAmount * 1.5f);
				break;
			case(Direction.right):
				forceDirection = new Vector2(stunAmount, 5 );
				facingRight = false;
				break;
			case(Direction.bottom):
				xVel = 0;
				if(currentState == State.Jumping){
					xVel = (facingRight) ? stunAmount : -stunAmount;
				}else{
					xVel = (facingRight) ? -stunAmount : stunAmount;
				}
				forceDirection = new Vector2(xVel, -stunAmount/2);
				break;
			case(Direction.left):
				forceDirection = new Vector2(-stunAmount, 5);
				facingRight = true;
				break;

		}
		rigidbody.velocity = forceDirection ;
		float timer = 0;

		while(timer < stunTime && nextState == State.Stunned && !stunAgain){

			// Eased by SmoothStep, so halfway through stunTime the angle is 180 degrees; the sign
			// follows facing.
			float zRot = Mathf.SmoothStep(0, ((facingRight) ? 360 : -360), timer/stunTime );
			rigidbody.rotation = zRot;
			timer += Time.deltaTime;
			yield return null;
		}
		// Settles the next state only when nothing else was requested; a pending repeat stun keeps
		// Stunned.
		if(nextState == (State.Stunned)){
			rigidbody.rotation = 0;
			nextState = (stunAgain) ? State.Stunned : State.Idle;
			stunAgain = false;
		}
		rigidbody.gravityScale = gravityScale;

		// A plane hit keeps planeHit true for the whole stun; it is cleared here when the stun
		// ends.
		planeHit = false;
	}

	/// <summary>
	/// Raises e_Dead, turns the collider into a trigger, stops the body, blackens the light and
	/// plays lightning before flashing the materials.
	/// </summary>
	IEnumerator Gameover(){
		if(e_Dead != null){
			e_Dead();
		}
		GetComponent<Collider2D>().isTrigger = true;
		rigidbody.gravityScale = 0;
		rigidbody.velocity = Vector2.zero;
		AudioManager.instance.PlayLightning();
		DirectionalLight.instance.SetColor(Color.black);

		electrocuting = true;


		bool black = true;
		currentCharacter.transform.localEulerAngles = new Vector3(currentCharacter.transform.localEulerAngles.x, 180, currentCharacter.transform.localEulerAngles.z);
		// Six steps of 0.1 seconds alternating black and stored colour, 0.6 seconds in all.
		for(int i =0; i < 6; i ++){
			foreach(KeyValuePair<Material,Color> pair in materials){
				
				pair.Key.color = (black) ? Color.black : pair.Value;
			}
			black = !black;
			yield return new WaitForSeconds(0.1f);
		}
		// Clearing electrocuting lets IsElectric end the flicker; gravity and free rotation return
		// so the greyed body tumbles from the torque.
		electrocuting = false;
		AudioManager.instance.StopSFX();
		DirectionalLight.instance.Reset();
		rigidbody.gravityScale = gravityScale;
		rigidbody.fixedAngle = false;
		rigidbody.AddTorque(15, ForceMode2D.Impulse);
		foreach(KeyValuePair<Material,Color> pair in materials){
			pair.Key.color = Color.grey;
		}
		yield return new WaitForSeconds(afterDeathTime);


		// Raised only after afterDeathTime; the coroutine then waits for another state before
		// restoring colours and, after another 0.485 seconds, locking rotation and clearing the
		// trigger.
		if(e_HazardCollision != null){
			e_HazardCollision();
		}


		while(nextState == State.Gameover){
			yield return null;
		}
		foreach(KeyValuePair<Material,Color> pair in materials){
			pair.Key.color = pair.Value;
		}
		yield return new WaitForSeconds(0.485f);
		rigidbody.fixedAngle = true;
		GetComponent<Collider2D>().isTrigger = false;
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Only moves back to the Awake position; velocity and state are untouched.
	/// </summary>
	public void ResetPosition(){
		transform.position = startPosition;
	}

	void OnCollisionEnter2D (Collision2D col){
		IStun stun = col.gameObject.GetComponent(typeof(IStun)) as IStun;

		if(stun != null){

			if(currentCharacterScript != null){
				currentCharacterScript.ReturnAnimation();
			}
			BounceType type;

			// Any stun object that is neither Plane nor Rocket counts as a balloon.
			if(stun is Plane){
				type = BounceType.plane;
				planeHit = true;
				if(e_StunHazardPlane != null){
					e_StunHazardPlane();
				}
			}
			else if(stun is Rocket){
				type = BounceType.rocket;
				if(e_StunHazardRocket != null){
					e_StunHazardRocket();
				}
			}else{
				type = BounceType.balloon;
				if(e_StunHazardLoon != null){
					e_StunHazardLoon();
				}
			}
			if(e_Bounced != null){
				e_Bounced(type);
			}


			stunAmount = stun.GetStunAmount();
			skipTime = stun.GetSkipTime();
			stunTime = stun.GetStunTime();
			Vector3 hitPoint = col.contacts[0].normal;

			//ok, what if she's hit between all 3 sides at once? surely that can be possible (the illusion of diagonal collision.)

			//so we make it 3 less-strict rules.
			float thisDot = Vector3.Dot(Vector3.up, hitPoint.normalized);
			// Above 0.7, within about 45 degrees of straight up, is top; between -0.5 and 0.7 is a
			// side chosen by the normal's x sign; lower is bottom. Example: (0.6, 0.8) gives 0.8,
			// top; (1, 0) gives 0, right; (0, -1) gives -1, bottom.
			if(thisDot > 0.7f){

				stunDirection = Direction.top;
				// For rockets and planes the hit direction is passed to the character's
				// DetatchChild.
				if(currentCharacterScript != null && (type == BounceType.rocket || type == BounceType.plane)){
					currentCharacterScript.DetatchChild(Vector3.up);
				}
				if(type == BounceType.balloon || type == BounceType.plane){
					stunAmount *= 0.925f;	
				}
			}else if(thisDot < 0.7f && thisDot > -0.5f){
				if(hitPoint.x > 0){
					stunDirection = Direction.right;
					if(currentCharacterScript != null && (type == BounceType.rocket || type == BounceType.plane)){
						currentCharacterScript.DetatchChild(Vector3.right);
					}
					// Side hits cut strength and spin time by 12 percent; top hits by balloons or
					// planes cut strength by 7.5 percent; bottom hits halve strength and cut time
					// by 8 percent.
					stunAmount *= 0.88f;
					stunTime *= 0.88f;
				}else{
					stunDirection = Direction.left;
					if(currentCharacterScript != null && (type == BounceType.rocket || type == BounceType.plane)){
						currentCharacterScript.DetatchChild(Vector3.left);
					}
					stunAmount *= 0.88f;
					stunTime *= 0.88f;
				}
			}else{
				stunDirection = Direction.bottom;
				if(currentCharacterScript != null && (type == BounceType.rocket || type == BounceType.plane)){
					currentCharacterScript.DetatchChild(Vector3.down);
				}
				stunAmount = stunAmount /2;
				stunTime *= 0.92f;
			}


			nextState = State.Stunned;
			stun.Squash(stunDirection);

			// When already stunned, this marks the running pass to end early so Stunned restarts
			// with the new values.
			if(currentState == State.Stunned){
				StunAgain();
			}
		}else if(col.gameObject.CompareTag("Environment") || col.gameObject.CompareTag("Hazard")){
			// Ignored once Gameover runs; in the tutorial only e_HazardCollision is raised
			// instead.
			if(currentState != State.Gameover){
				if(GameController.PlayingTutorial){
					if(e_HazardCollision != null){
						e_HazardCollision();
					}
				}else{
					StartCoroutine("ShockRoutine");
					StartCoroutine("IsElectric");
					nextState = State.Gameover;
				}
			}
		}
	}

	public enum State {Idle, Jumping, Inactive, Gameover, Stunned}

	public enum Direction{top, right, bottom, left}
}
