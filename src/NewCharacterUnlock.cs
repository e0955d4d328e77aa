/*
 * Runs the character reveal on a scratch card. Enabling the object sets the price text and resets
 * the two text positions. Update scales the card's parent to suit the screen orientation. Unlock
 * starts a coroutine that hides the buttons, raises the static events and spawns a tinted random
 * character. It then drives the Animator to its Finish state, restores the buttons, resets the
 * card and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewCharacterUnlock : MonoBehaviour
{
	public delegate void UnlockEvent ();
	public static event UnlockEvent e_WindUp;
	public static event UnlockEvent e_WindDown;

	public GameObject scratchCard;
	public ScratchIt scratchIt;
	public GameObject[] buttons;
	public Transform characterPos;
	public float animateSpeed;
	public Vector3 unlockedCharacterRotation;
	public float unlockedCharacterScale;
	public float waitAfterReveal;
	public float hideDistance;
	public Text priceText;
	public RectTransform scratchTextRect;
	public Text nameText;
	public float nameAnimateSpeed;

	/// <summary>
	/// Other classes can read this flag, but only UnlockRoutine sets it. It stays true from the
	/// routine's first step until just before the character is destroyed.
	/// </summary>
	public static bool animating { get; private set; }

	private Animator animator;
	private int startHash,
	openingPacketHash,
	waitingForRevealHash,
	celebrateHash,
	finishHash,
	animateHash,
	resetHash,
	animatingStateHash;

	void Start ()
	{
		// The parameter and state names are hashed once, so the routine can pass integers to the
		// Animator.
		animator = scratchCard.GetComponent <Animator> ();
		startHash = Animator.StringToHash ("Start");
		openingPacketHash = Animator.StringToHash ("OpeningPacket");
		waitingForRevealHash = Animator.StringToHash ("WaitingForReveal");
		celebrateHash = Animator.StringToHash ("Celebrate");
		finishHash = Animator.StringToHash ("Finish");
		animateHash = Animator.StringToHash ("Animate");
		resetHash = Animator.StringToHash ("Reset");
		animatingStateHash = Animator.StringToHash ("ScratchCardUnlockAnimation");
	}

	void OnEnable ()
	{
		priceText.text = CoinsCollected.CoinsNeeded + " COINS";
		scratchTextRect.anchoredPosition = Vector2.zero;
		nameText.rectTransform.anchoredPosition = new Vector2 (0, -200);
	}

	void Update ()
	{
		// Landscape shrinks the card's parent to 70 percent, so a scale of 1 becomes 0.7. The
		// scale is rewritten every frame, so an orientation change takes effect at once.
		float scale = NewGUI.PortraitMode ? 1f : 0.7f;
		scratchCard.transform.parent.localScale = new Vector3 (scale, scale, scale);
	}

	public void Unlock ()
	{
		StartCoroutine (UnlockRoutine ());
	}

	IEnumerator UnlockRoutine ()
	{
		bool success = false;

		animating = true;

		foreach (GameObject button in buttons)
			button.SetActive (false);
		
		if (e_WindUp != null)
			e_WindUp ();

		scratchCard.transform.localScale = Vector3.one;
		scratchCard.transform.rotation = Quaternion.identity;

		// UnlockRandomCharacter returns the object to copy and reports through success whether the
		// unlock succeeded. That flag then sets Celebrate and decides whether e_WindDown is
		// raised.
		GameObject unlockedChar = Instantiate <GameObject> (CharacterSelector.instance.UnlockRandomCharacter (ref success));
		unlockedChar.SetActive (true);
		unlockedChar.transform.SetParent (characterPos);
		unlockedChar.transform.localPosition = Vector3.zero;
		unlockedChar.transform.localRotation = Quaternion.Euler (unlockedCharacterRotation);
		unlockedChar.transform.localScale = new Vector3 (unlockedCharacterScale, unlockedCharacterScale, unlockedCharacterScale);
		Renderer[] myMats = unlockedChar.transform.GetComponentsInChildren <Renderer> ();

		// Instantiate adds "(Clone)" to the copy's name, so removing it leaves the source object's
		// name.
		nameText.text = unlockedChar.name.Replace ("(Clone)", string.Empty);

		foreach (Renderer ren in myMats)
			ren.material.SetColor ("_Color", CharacterSelector.instance.unlockedColor);

		animator.SetBool (celebrateHash, success);
		animator.SetTrigger (animateHash);
		
		if (success && e_WindDown != null)
			e_WindDown ();

		animator.SetTrigger (animateHash);

		// Until the base layer reaches Finish, both texts move each frame at nameAnimateSpeed
		// units per second. The scratch text rises from 0 to y 200 and the name rises from -200 to
		// 0, so at a speed of 400 each takes half a second.
		while (animator.GetCurrentAnimatorStateInfo (0).shortNameHash != finishHash)
		{
			scratchTextRect.anchoredPosition = Vector2.MoveTowards (scratchTextRect.anchoredPosition, new Vector2(0, 200), nameAnimateSpeed * Time.deltaTime);
			nameText.rectTransform.anchoredPosition = Vector2.MoveTowards (nameText.rectTransform.anchoredPosition, new Vector2(0, 0), nameAnimateSpeed * Time.deltaTime);

			yield return null;
		}

		foreach (GameObject button in buttons)
			button.SetActive (true);

		CharacterSelector.instance.SetUnlockedColors ();

		animator.SetTrigger (resetHash);

		animating = false;

		Destroy (unlockedChar);
		NewGUI.SetState (NewGUI.State.MainMenu);
	}
}
