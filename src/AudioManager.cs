/*
 * Plays the game's music and sound cues by reacting to events raised elsewhere. Awake registers
 * one handler per event. Each handler puts a clip on one of five AudioSources and plays it, and
 * most of them do nothing when Settings.SoundOn is false. Music and fly-by sounds fade in and out
 * through coroutines that move volume by fadeSpeed per second. The static musicTimeCache carries
 * the playback position from one menu track to the next. Coin pitch rises with
 * ComboSystem.CurrentChain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AudioManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the most recently awakened AudioManager is the one other code reaches.
	/// </summary>
	public static AudioManager instance;
	public GameObject cubeObj;
	/// <summary>
	/// Static, so it is shared by every instance. Start and GameOverMusic reset it to 0, and the
	/// two menu-music handlers write it.
	/// </summary>
	public static float musicTimeCache;
	private CubeController cubeController;

	public AudioSource musicSource;	
	public AudioSource SFXSource;
	public AudioSource ambientSource;
	public AudioSource planeSource;
	public AudioSource notificationSource;

	public AudioClip lightningClip;
	public AudioClip coinClip;
	public AudioClip[] subMenuMusic;
	public AudioClip mainMenuMusic;
	public AudioClip gamePlayMusic;
	public AudioClip transitionToGameClip;
	public AudioClip gameOverClip;
	public AudioClip characterSelectBlip;
	public AudioClip coinTickMenu;
	public AudioClip giftBuildClip;
	public AudioClip giftClip;
	public AudioClip critterCardUp;
	public AudioClip critterCardDown;
	public AudioClip menuButtonClip;
	public AudioClip menuBackButtonClip;
	public AudioClip planeHitClip;
	public AudioClip rocketHitClip;
	public AudioClip objectiveCharacterUnlockedClip;
	public AudioClip objectivePingClip;
	public AudioClip objectiveStampClip;
	public AudioClip iconPopClip;
	public AudioClip coinBounceClip;
	public AudioClip planePass;
	public AudioClip characterSound;
	public AudioClip loonBounceClip;
	public AudioClip bonusCoinClip;
	public AudioClip specialCoinSound;
	public AudioClip rainingCoinsClip;
	public AudioClip cloudDeadClip;
	public AudioClip unlockCharacterButton;
	public AudioClip rocketSound;
	public AudioClip coinFartClip;
	public float semiTone;
	private int randSound;
	public float fadeSpeed;

	private IEnumerator fadeItOut;

	/// <summary>
	/// Each static event here gets one handler. GameController.e_EndGame gets two, and delegates
	/// run in subscription order, so GameOverMusic runs before CritterSound.
	/// </summary>
	void Awake () {
		instance = this;
		NewGUI.e_MainMenu += MainMenuMusic;
		Stats.e_normalCoin += PlayCoinSound;
		Stats.e_bonusCoin += PlayBonusCoinSound;
		NewGUI.e_SubMenu += SubMenuMusic;
		NewGUI.e_Play += StartGameMusic;
		NewGUI.e_iconPop += IconPop;
		GameController.e_EndGame += GameOverMusic;
		CameraController.LeftSubPanel += MainMenuMusic;
		CoinsCollected.e_MenuCoinTick += CoinTick;
		GiftAnimator.e_giftSound += GiftSound;
		GiftAnimator.e_giftBuildUp += GiftBuildUp;
		Collectible.e_CollectedSpecial += CollectedSpecial;
		Collectible.e_CoinBounce += CoinBounceSound;
		Cloud.e_CloudDead += CloudDeadSound;
		NewCharacterUnlock.e_WindUp += CritterCardWindUp;
		NewCharacterUnlock.e_WindDown += CritterCardWindDown;
		ObjectiveManager.objectiveNotification += ObjectivePing;
		ObjectiveScreen.e_objectiveStamp += ObjectiveStamp;
		GameController.e_RainingCoins += RainingCoinsSound;
		Rocket.e_coinFart += CoinFartSound;
		Plane.e_coinFart += CoinFartSound;
		GameController.e_ObjectiveCharacter += ObjectiveCharacterUnlocked;
		Plane.e_PlanePass += PlanePass;
		CharacterUnlocker.e_CharacterUnlocked += CharacterUnlocked;
		GameController.e_EndGame += CritterSound;
		CubeController.e_StunHazardRocket += RocketHit;
		CubeController.e_StunHazardPlane += PlaneHit;
		CubeController.e_StunHazardLoon += LoonSound;
		Rocket.e_RocketPass += RocketSound;
		NewGUI.e_unPaused += UnPauseHandler;
		NewGUI.e_Paused += PauseHandler;
	}
	
	void Start () {
		musicSource.Play ();
		musicSource.loop = true;
		SFXSource.loop = false;
		// CharacterUnlocked and CritterSound read this, so their events must not fire before Start
		// has run.
		cubeController = cubeObj.GetComponent<CubeController>();
		musicTimeCache = 0;
	}

	/// <summary>
	/// Notification cues stop the current clip first, so the newest cue cuts off any earlier one on
	/// notificationSource.
	/// </summary>
	void CloudDeadSound () {
		if (Settings.SoundOn) {
			notificationSource.Stop ();
			notificationSource.clip = cloudDeadClip;
			notificationSource.Play ();
		}
	}

	void CoinFartSound () {
		if (Settings.SoundOn) {
			notificationSource.Stop ();
			notificationSource.clip = coinFartClip;
			notificationSource.Play ();
		}
	}

	/// <summary>
	/// Pitch is reset because PlayCoinSound and CoinOverride leave SFXSource pitch-shifted for the
	/// next clip.
	/// </summary>
	void CoinBounceSound (Vector3 bleh) {
		if (Settings.SoundOn) {
			SFXSource.pitch = 1;
			SFXSource.Stop ();
			SFXSource.clip = coinBounceClip;
			SFXSource.Play ();
		}
	}

	void CollectedSpecial (Vector3 nothing) {
		if (Settings.SoundOn) {
			notificationSource.Stop ();
			notificationSource.clip = specialCoinSound;
			notificationSource.Play ();
		}
	}

	void RainingCoinsSound () {
		if (Settings.SoundOn) {
			ambientSource.Stop ();
			ambientSource.clip = rainingCoinsClip;
			ambientSource.Play ();
		}
	}

	void ObjectiveCharacterUnlocked () {
		if (Settings.SoundOn) {
			notificationSource.Stop ();
			notificationSource.clip = objectiveCharacterUnlockedClip;
			notificationSource.Play ();
		}
	}

	void RocketHit() {
		if (Settings.SoundOn) {
			SFXSource.Stop ();
			SFXSource.pitch = 1;
			SFXSource.clip = rocketHitClip;
			SFXSource.Play ();
		}
	}

	void LoonSound() {
		if (Settings.SoundOn) {
			SFXSource.pitch = 1;
			SFXSource.Stop ();
			SFXSource.clip = loonBounceClip;
			SFXSource.Play ();
		}
	}
	
	void PlaneHit () {
		if (Settings.SoundOn) {
			SFXSource.pitch = 1;
			SFXSource.clip = planeHitClip;
			SFXSource.Play ();
		}
	}

	/// <summary>
	/// Unlike most handlers, this one plays whether or not Settings.SoundOn is set.
	/// </summary>
	public void MenuButtonSound () {
		notificationSource.clip = menuButtonClip;
		notificationSource.Play ();
	}

	public void UnlockCharacterButtonSound () {
		SFXSource.pitch = 1;
		SFXSource.clip = unlockCharacterButton;
		SFXSource.Play ();
	}

	public void MenuBackButtonSound () {
		notificationSource.clip = menuBackButtonClip;
		notificationSource.Play ();
	}

	void ObjectivePing () {
		if (Settings.SoundOn) {
			notificationSource.Stop ();
			notificationSource.clip = objectivePingClip;
			notificationSource.Play ();
		}
	}

	void ObjectiveStamp () {
		if (Settings.SoundOn) {
			SFXSource.pitch = 1;
			SFXSource.Stop ();
			SFXSource.clip = objectiveStampClip;
			SFXSource.Play ();
		}
	}

	void IconPop () {
		if (Settings.SoundOn) {
			notificationSource.Stop ();
			notificationSource.clip = iconPopClip;
			notificationSource.Play ();
		}
	}
	
	void CoinTick () {
		if (Settings.SoundOn) {
			SFXSource.pitch = 1;
			SFXSource.Stop ();
			SFXSource.clip = coinTickMenu;
			SFXSource.Play ();
		}
	}

	/// <summary>
	/// FadeIn runs up to its first yield inside StartCoroutine, so the volume is already at 0.1
	/// when Play starts the clip.
	/// </summary>
	void RocketSound () {
		if (Settings.SoundOn) {
			StartCoroutine(FadeIn (planeSource));
			planeSource.clip = rocketSound;
			planeSource.Play ();
		}
	}

	void PauseHandler () {
		musicSource.Pause ();
	}

	void UnPauseHandler () {
		musicSource.Play ();
	}
	
	void PlanePass () {
		if (Settings.SoundOn) {
			StartCoroutine(FadeIn (planeSource));
			planeSource.pitch = 1;
			planeSource.clip = planePass;
			planeSource.Play ();
		}
	}
	
	/// <summary>
	/// Plays the first ambient clip of the current character. It does nothing if the character has
	/// no Attributes or an empty ambientSounds array.
	/// </summary>
	void CharacterUnlocked () {
		if (Settings.SoundOn) {
			GameObject activeCharacter = cubeController.currentCharacter;
			Attributes activeAttributesScript = activeCharacter.GetComponent<Attributes> ();
			if (activeAttributesScript != null) {
				if (activeAttributesScript.ambientSounds.Length > 0) {
					characterSound = activeCharacter.GetComponent<Attributes> ().ambientSounds [0];
					SFXSource.clip = characterSound; 
					SFXSource.Play ();
				}
			}
		}
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so three ambient sounds give index 0, 1 or
	/// 2. It uses planeSource, so it does not cut off the game-over clip that GameOverMusic starts
	/// on SFXSource at the same event.
	/// </summary>
	void CritterSound () {
		if (Settings.SoundOn) {
			GameObject activeCharacter = cubeController.currentCharacter;
			if (activeCharacter.GetComponent<Attributes> ().ambientSounds.Length > 0) {
				randSound = Random.Range (0, activeCharacter.GetComponent<Attributes> ().ambientSounds.Length);
				characterSound = activeCharacter.GetComponent<Attributes> ().ambientSounds [randSound];
				planeSource.clip = characterSound; 
				planeSource.Play ();
			}
		}
	}

	void GiftBuildUp () {
		if (Settings.SoundOn) {
			SFXSource.pitch = 1;
			SFXSource.Stop ();
			SFXSource.clip = giftBuildClip;
			SFXSource.Play ();
		}
	}
	
	void GiftSound () {
		if (Settings.SoundOn) {
			SFXSource.pitch = 1;
			SFXSource.Stop ();
			SFXSource.clip = giftClip;
			SFXSource.Play ();
		}
	}

	/// <summary>
	/// FadeOut is started by name, which lets FadeIn's StopCoroutine("FadeOut") cancel it. Clearing
	/// musicTimeCache makes the next menu track start from 0.
	/// </summary>
	void GameOverMusic () {
		if (Settings.SoundOn) {
			StartCoroutine ("FadeOut", musicSource);
			ambientSource.Stop ();
			SFXSource.clip = gameOverClip;
			SFXSource.Play ();
			musicTimeCache = 0;
		}
	}

	public void SwipeThroughCharacters () {
		if (Settings.SoundOn) {
			SFXSource.pitch = 1;
			SFXSource.Stop ();
			SFXSource.clip = characterSelectBlip;
			SFXSource.Play ();
		}
	}
	
	/// <summary>
	/// The transition clip plays on SFXSource while the gameplay track starts from 0 on musicSource
	/// and fades up from 0.1.
	/// </summary>
	void StartGameMusic () {
		if (Settings.SoundOn) {
			musicSource.Stop();
			SFXSource.pitch = 1;
			SFXSource.clip = transitionToGameClip;
			SFXSource.Play ();
			musicSource.clip = gamePlayMusic;
			StartCoroutine (FadeIn (musicSource));
			musicSource.time = 0;
			musicSource.Play ();
		}
	}

	/// <summary>
	/// Reads the current track's position and applies it to the main menu clip, so the music
	/// appears to continue. For example, leaving a sub menu at 12.5 s starts the main menu track at
	/// 12.5 s.
	/// </summary>
	void MainMenuMusic () {
		if (Settings.SoundOn) {
			musicTimeCache = musicSource.time;
			StartCoroutine ("FadeUpAmbient");
			StartCoroutine (FadeIn (musicSource));
			musicSource.clip = mainMenuMusic;
			musicSource.time = musicTimeCache;
			musicSource.Play ();
		}
	}

	/// <summary>
	/// The two ambient fades are started by name so each can stop the other. With fadeSpeed 2,
	/// going from 1 down to 0.2 takes 0.4 s.
	/// </summary>
	IEnumerator FadeDownAmbient () {
		StopCoroutine ("FadeUpAmbient");
		if (Settings.SoundOn) {
			while (ambientSource.volume > 0.2f) {
				ambientSource.volume = Mathf.MoveTowards (ambientSource.volume, 0.2f, Time.deltaTime * fadeSpeed);
				yield return null;
			}
		}
	}

	IEnumerator FadeUpAmbient () {
		StopCoroutine ("FadeDownAmbient");
		if (Settings.SoundOn) {
			while (ambientSource.volume < 1f) {
				ambientSource.volume = Mathf.MoveTowards (ambientSource.volume, 1f, Time.deltaTime * fadeSpeed);
				yield return null;
			}
		}
	}

	/// <summary>
	/// NewGUI.SelectedSubMenu must be a valid index into subMenuMusic. The cached time is applied
	/// after Play and carries the previous track's position over.
	/// </summary>
	void SubMenuMusic () {
		if (Settings.SoundOn) {
			musicTimeCache = musicSource.time;
			musicSource.Stop ();
			StartCoroutine ("FadeDownAmbient");
			StartCoroutine (FadeIn (musicSource));
			musicSource.clip = subMenuMusic [NewGUI.SelectedSubMenu];
			musicSource.Play ();
			musicSource.time = musicTimeCache;
		}
	}
	
	/// <summary>
	/// Always starts from 0.1 and ramps to 0.8. With fadeSpeed 1, that takes 0.7 s. When sound is
	/// off, the volume is left alone.
	/// </summary>
	IEnumerator FadeIn (AudioSource source) {
		StopCoroutine ("FadeOut");
		if (Settings.SoundOn) {
			source.volume = 0.1f;
			while (source.volume < 0.8f) {
				source.volume = Mathf.MoveTowards (source.volume, 0.8f, Time.deltaTime * fadeSpeed);
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// The source is stopped at the end even when sound is off and no fade ran.
	/// </summary>
	IEnumerator FadeOut (AudioSource source) {
		if (Settings.SoundOn) {
			StopCoroutine ("FadeIn");
			while (source.volume > 0.1f) {
				source.volume = Mathf.MoveTowards (source.volume, 0.1f, Time.deltaTime * fadeSpeed);
				yield return null;
			}
		}
		source.Stop ();
	}
	
	public void PlayLightning () {
		if (Settings.SoundOn) {
			SFXSource.Stop ();
			SFXSource.pitch = 1;
			SFXSource.clip = lightningClip;
			SFXSource.Play ();
		}
	}

	/// <summary>
	/// Maps combo chain 0 to 15 to a pitch offset in semitone steps, and chains above 15 stay at
	/// the 15 value. For example, with semiTone 0.06, chain 0 gives 0.82 and chain 6 gives 1.18. A
	/// negative chain keeps whatever pitch was set last.
	/// </summary>
	void PlayCoinSound () {
		if (Settings.SoundOn) {
			if (ComboSystem.CurrentChain == 0) {
				SFXSource.pitch = 1 - semiTone * 3;
			}
			if (ComboSystem.CurrentChain == 1) {
				SFXSource.pitch = 1 - semiTone;
			}
			if (ComboSystem.CurrentChain == 2) {
				SFXSource.pitch = 1;
			}
			if (ComboSystem.CurrentChain == 3) {
				SFXSource.pitch = 1 + semiTone;
			}
			if (ComboSystem.CurrentChain == 4) {
				SFXSource.pitch = 1 + semiTone * 1.5f;
			}
			if (ComboSystem.CurrentChain == 5) {
				SFXSource.pitch = 1 + semiTone * 2f;
			}
			if (ComboSystem.CurrentChain == 6) {
				SFXSource.pitch = 1 + semiTone * 3f;
			}		
			if (ComboSystem.CurrentChain == 7) {
				SFXSource.pitch = 1 + semiTone * 3.5f;
			}
			if (ComboSystem.CurrentChain == 8) {
				SFXSource.pitch = 1 + semiTone * 4;
			}
			if (ComboSystem.CurrentChain == 9) {
				SFXSource.pitch = 1 + semiTone * 4.5f; 
			}
			if (ComboSystem.CurrentChain == 10) {
				SFXSource.pitch = 1 + semiTone * 5; 
			}
			if (ComboSystem.CurrentChain == 11) {
				SFXSource.pitch = 1 + semiTone * 5.5f; 
			}
			if (ComboSystem.CurrentChain == 12) {
				SFXSource.pitch = 1 + semiTone * 6; 
			}
			if (ComboSystem.CurrentChain == 13) {
				SFXSource.pitch = 1 + semiTone * 7; 
			}
			if (ComboSystem.CurrentChain == 14) {
				SFXSource.pitch = 1 + semiTone * 8; 
			}
			if (ComboSystem.CurrentChain == 15) {
				SFXSource.pitch = 1 + semiTone * 8.5f; 
			}
			if (ComboSystem.CurrentChain > 15) {
				SFXSource.pitch = 1 + semiTone * 8.5f; 
			}
			SFXSource.clip = coinClip;
			SFXSource.Play ();
		}
	}

	void PlayBonusCoinSound () {
		StartCoroutine (CoinOverride ());
	}

	/// <summary>
	/// The short wait moves playback to a later frame, so a normal coin sound started in the same
	/// frame is stopped and replaced. Pitch is 0.8 plus a tenth per chain step: chain 5 gives 1.3.
	/// </summary>
	IEnumerator CoinOverride () {
		yield return new WaitForSeconds(0.001f);
		if (Settings.SoundOn) {
			SFXSource.Stop ();
			SFXSource.clip = bonusCoinClip;
			SFXSource.pitch = 0.8f + ComboSystem.CurrentChain / 10f;
			SFXSource.Play ();
		}
	}
	
	/// <summary>
	/// Uses planeSource with a 1.1 s delay, so the wind-down does not cut off the wind-up on
	/// SFXSource.
	/// </summary>
	public void CritterCardWindDown () {
		if (Settings.SoundOn) {
			planeSource.Stop ();
			planeSource.clip = critterCardDown;
			planeSource.PlayDelayed (1.1f);
		}
	}
	
	public void CritterCardWindUp () {
		if (Settings.SoundOn) {
			SFXSource.Stop ();
			SFXSource.clip = critterCardUp;
			SFXSource.Play ();
		}
	}

	public void StopSFX () {
		SFXSource.Stop ();
	}
}
