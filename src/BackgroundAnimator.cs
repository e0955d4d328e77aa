/*
 * Animates the sky and up to a few parallax layers each frame. It swaps layer textures and Amplify
 * Color LUT settings to match the current character. Start applies the current character's
 * settings and subscribes to selection and game start/end events, and OnDestroy removes those
 * subscriptions. The Animate coroutine scrolls the sky texture over time and offsets each custom
 * layer from the camera position. Update records whether the camera moved since the last frame.
 */
using UnityEngine;
using System.Collections;

public class BackgroundAnimator : MonoBehaviour {

	/// <summary>
	/// Assigned at the end of Start, after the setup calls.
	/// </summary>
	public static BackgroundAnimator instance {get; private set;}
	public Material currentBackground;
	public GameObject theCamera;
	public Renderer[] cloudMaterials;
	public Renderer[] customTex;
	public GameObject cubePlayer;
	public float yModifier;
	private float offset;
	public float scrollSpeed;
	private bool hasCustom;
	private float cameraSpeed;
	private Vector3 camLastPos;
	private bool isMoving;
	public float yScrollMagnitude;
	public float yScrollSpeed;
	private float yScrollCache;
	public float yCustomOffset;
	private bool isGamePlay;

	void Start () {
		ActivateBackground ();
		CustomBackgroundSetup (gameObject);
		CustomAmplifyColorSetup (gameObject);
		CharacterSelector.e_SelectCharacter += CustomBackgroundSetup;
		CharacterSelector.e_SelectCharacter += CustomAmplifyColorSetup;
		GameController.e_StartGame += ActivateMovingCustom;
		GameController.e_EndGame += DeactivateMovingCustom;
		theCamera = Camera.main.gameObject;
		instance = this;
	}

	void OnDestroy () {
		CharacterSelector.e_SelectCharacter -= CustomBackgroundSetup;
		CharacterSelector.e_SelectCharacter -= CustomAmplifyColorSetup;
		GameController.e_StartGame -= ActivateMovingCustom;
		GameController.e_EndGame -= DeactivateMovingCustom;
	}

	void ActivateMovingCustom () {
		isGamePlay = true;
	}

	void DeactivateMovingCustom () {
		isGamePlay = false;
	}

	/// <summary>
	/// With a custom background, texture i goes to customTex[i], so the character's array must be
	/// no longer than customTex. Without one, each layer gets a transparent tint and a null
	/// texture, and Animate skips layers with a null texture.
	/// </summary>
	void CustomBackgroundSetup (GameObject bleh) {
		hasCustom = CubeController.instance.currentCharacter.GetComponent<Attributes> ().hasCustomBackground;
		currentBackground = GameController.instance.skyRenderer.material;
		if (hasCustom) {
			Texture2D[] newTextures = CubeController.instance.currentCharacter.GetComponent<Attributes> ().customBackgrounds;
			for (int i = 0; i < newTextures.Length; i++) {
				customTex [i].material.mainTexture = newTextures [i];				
			}
		} else {
			for (int i = 0; i < customTex.Length; i++) {
				customTex [i].material.SetColor ("_TintColor", new Color (1, 1, 1, 0));
				customTex [i].material.mainTexture = null;				
			}
		}
	}

	/// <summary>
	/// A custom setup needs at least two customAmplifyTextures, used as the LUT and the blend LUT.
	/// Otherwise the blend is zeroed and both LUTs cleared.
	/// </summary>
	void CustomAmplifyColorSetup (GameObject bleh) {
		bool hasCustomAmplifyColors = CubeController.instance.currentCharacter.GetComponent<Attributes> ().hasCustomAmplifyColors;
		if (hasCustomAmplifyColors) {
			AmplifyColorEffect amp = gameObject.GetComponent<AmplifyColorEffect> ();
			amp.BlendAmount = CubeController.instance.currentCharacter.GetComponent<Attributes> ().blendAmount;
			amp.LutTexture = CubeController.instance.currentCharacter.GetComponent<Attributes> ().customAmplifyTextures [0];
			amp.LutBlendTexture = CubeController.instance.currentCharacter.GetComponent<Attributes> ().customAmplifyTextures [1];
			amp.MaskTexture = CubeController.instance.currentCharacter.GetComponent<Attributes> ().maskTexture;
		} else {
			AmplifyColorEffect amp = gameObject.GetComponent<AmplifyColorEffect> ();
			amp.BlendAmount = 0;
			amp.LutTexture = null;			
			amp.LutBlendTexture = null;			
		}
	}

	void ActivateBackground () {
		currentBackground = GameController.instance.skyRenderer.material;
		StartCoroutine (Animate ());
	}

	/// <summary>
	/// Runs for the object's lifetime. The sky's x offset is Time.time * scrollSpeed / 4. There are
	/// cloudMaterials.Length - 1 layer passes, and with only one or two customTex entries, extra
	/// passes reuse the last index: with two entries, pass 2 uses index 1. The x offset is cameraX
	/// / 35 / (i + 2), so with the camera at x 70, pass 0 gives 1.0 and pass 1 gives about 0.67,
	/// making deeper layers drift less.
	/// </summary>
	IEnumerator Animate () {
		for(;;) {
			offset = Time.time * scrollSpeed;
			currentBackground.SetTextureOffset ("_MainTex", new Vector2 (offset / 4, 0));
			for (int i = 0; i < (cloudMaterials.Length - 1); i++) {
				yScrollCache = Camera.main.transform.position.y * yScrollMagnitude / (i + 1);
				if (hasCustom) {
					int iCache = i;
					if (customTex.Length == 1) {
						iCache = Mathf.Min (iCache, 0);
					}
					if (customTex.Length == 2) {
						iCache = Mathf.Min (iCache, 1);
					}
					// A layer with a texture gets half-transparent grey again, undoing the
					// transparent tint set when the character had no custom background.
					if (customTex [iCache].material.GetTexture ("_MainTex") != null) {
						customTex [iCache].material.SetColor ("_TintColor", new Color (0.5f, 0.5f, 0.5f, 0.5f));
						if (isGamePlay) {
							customTex [iCache].material.SetTextureOffset ("_MainTex", new Vector2 (Camera.main.transform.position.x / 35f / (i + 2), Camera.main.transform.position.y / 15f / (i + 3) + yCustomOffset));
						} else {
							customTex [iCache].material.SetTextureOffset ("_MainTex", new Vector2 (Camera.main.transform.position.x / 35f / (i + 2), Camera.main.transform.position.y / 15f / (i + 3) + yCustomOffset));
						}
					}
				}
			}
			yield return null;
		}
  }

	/// <summary>
	/// Squared distance since last frame, so any movement at all sets isMoving.
	/// </summary>
	void Update () {
		cameraSpeed = (theCamera.transform.position - camLastPos).sqrMagnitude;
		camLastPos = theCamera.transform.position;

		if (cameraSpeed > 0) {
			isMoving = true; 
		} else {
			isMoving = false;
		}
  }
}
