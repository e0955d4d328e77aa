/*
 * Holds per-critter look, sound and unlock settings for other scripts to read. While the game is
 * in the Menu state, it plays a random ambient clip every five to ten seconds.
 */
using UnityEngine;
using System.Collections;

public class Attributes : MonoBehaviour {
	
	public Color directionalLightCustomColour;
	public Color cloudMaterialCustomColour;
	public Material customBackgroundMaterial;
	public AudioClip jumpClip;
	public AudioClip[] ambientSounds;
	public GameObject extraStuff;
	public float edgeDetectThreshold;
	public Texture2D[] customBackgrounds;

	public bool hasCustomBackground;
	public bool hasCustomAmplifyColors;
	public Texture2D[] customAmplifyTextures;

	public Material[] myMainMaterials;
	
	public bool currentlyUnlocked;
	public bool isMoneyCat;

	public float blendAmount;
	
	public string unibillID;
	public Texture2D maskTexture;
	void Start () {
		// Adds a non-looping AudioSource when none is attached, so the ambient loop always has one
		// to play through.
		if (GetComponent<AudioSource>() == null)
		{
			gameObject.AddComponent<AudioSource>();
			GetComponent<AudioSource>().loop = false; 
			GetComponent<AudioSource>().playOnAwake = false; 
		}
		
		if (ambientSounds.Length > 0)
		{
			StartCoroutine(AmbientSounds());
		}
	}

	IEnumerator AmbientSounds() {
		// The loop runs for the object's whole lifetime and keeps waiting outside the menu, so
		// clips resume as soon as the state is Menu again.
		while (true) {
			yield return new WaitForSeconds(Random.Range(5f,10f));
			
			if (GameController.CurrentState == GameController.State.Menu)
			{
				// Random.Range with int bounds excludes the maximum, so any index from 0 to Length
				// minus 1 can be picked.
				GetComponent<AudioSource>().clip = ambientSounds[Random.Range(0, ambientSounds.Length)];
				GetComponent<AudioSource>().volume = Settings.SoundOn ? 1 : 0;
				GetComponent<AudioSource>().Play();
			}
		}
	}
}
