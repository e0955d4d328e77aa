/*
 * Wraps the scene light as a static instance: Awake remembers the starting intensity for
 * ResetIntensity, intensity and colour can be set directly or faded over lerpTime, and Reset only
 * raises e_Reset, leaving the light itself to listeners.
 */
using UnityEngine;
using System.Collections;

public class DirectionalLight : MonoBehaviour {

	public static DirectionalLight instance;

	private float intensity;
	public float lerpTime;
	private Light light;

	private void Awake(){
		instance = this;
		light = GetComponent<Light>();
		intensity = light.intensity;
	}
	public void SetIntensity(float newIntensity){
		light.intensity = newIntensity;
	}

	public void ResetIntensity(){
		light.intensity = intensity;
	}

	public void SetColor(Color newColor){
		light.color = newColor;
	}

	public delegate void LightEvent();
	public static event LightEvent e_Reset;

	public void Reset(){
		if(e_Reset != null){
			e_Reset();
		}
	}

	public void LerpColor(Color newColor){
		StartCoroutine(LerpRoutine(newColor));
	}

	/// <summary>
	/// Fades linearly from the colour held at call time; the final assignment lands exactly on
	/// newColor when the last frame overshoots lerpTime.
	/// </summary>
	private IEnumerator LerpRoutine(Color newColor){
		float timer = 0;
		Color startColor = light.color;
		while(timer <= lerpTime){
			light.color = Color.Lerp(startColor, newColor, timer/ lerpTime);
			timer += Time.deltaTime;
			yield return null;
		}
		light.color = newColor;
	}
}
