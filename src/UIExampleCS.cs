/*
 * Demonstrates LeanTween on a UI button when the scene starts. Four value tweens start together
 * and run for one second, passing an eased position, a logged float and a colour into setOnUpdate
 * callbacks. Built-in move, rotate and scale tweens then follow, spaced out by delays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIExampleCS : MonoBehaviour
{
	public RectTransform button;
	
	// Use this for initialization
	void Start () {
		
		Debug.Log("For better examples unzip the 4.6_Examples folder!");
		
		// Make sure to materialize the button
		if(button == null){
			Debug.LogError("Button not assigned! Create a new button via Hierarchy->Create->UI->Button. Then assign it to the button variable");
			// Every tween below dereferences the button, so the method exits before scheduling any
			// of them.
			return;
		}
		
		// Tween-Action: Make button move around a bit via a LeanTween easing 
		LeanTween.value( button.gameObject, button.anchoredPosition, new Vector2(200f,100f), 1f)
		.setOnUpdate( (Vector2 val)=>{
			button.anchoredPosition = val;
		} );
		
		// Tween-Action: Log an eased float value
		LeanTween.value( gameObject , 1f, 0.5f, 1f)
		.setOnUpdate( (float volume)=>{
			Debug.Log("volume:"+volume);
		});
		
		LeanTween.value( gameObject, gameObject.transform.position , gameObject.transform.position + new Vector3(0f,1f,0f), 1f)
		.setOnUpdate( (Vector3 val)=>{ 
			gameObject.transform.position = val;
		} );
		
		LeanTween.value( gameObject, Color.red, Color.green, 1f)
		.setOnUpdate( (Color val)=>{
			// The Image is looked up again on every update call of this colour tween.
			Image sprite = (Image)button.gameObject.GetComponent(typeof(Image));
			sprite.color = val;
		});

		// Queue up a few actions:
		LeanTween.move( button , new Vector3(200f,-100f,0f), 1f)
			.setDelay(1f);
		// The delays of 1, 2, 3 and 4 seconds make these one-second tweens play one after another,
		// starting as the value tweens end.
		LeanTween.rotateAround( button ,Vector3.forward,90f,1f).setDelay(2f);
		LeanTween.scale(button ,button.localScale * 2f, 1f).setDelay(3f);
		LeanTween.rotateAround( button ,Vector3.forward,-90f,1f).setDelay(4f).setEase( LeanTweenType.punch );
	}
}
