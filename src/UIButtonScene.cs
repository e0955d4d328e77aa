/*
 * Loads a scene by name from a button, and does nothing for null or empty names.
 */
using UnityEngine;

public class UIButtonScene : MonoBehaviour
{
	// Method for loading a scene, set the sceneName from the inspector
	public void LoadScene(string sceneName)
	{
		if(!string.IsNullOrEmpty(sceneName)) Application.LoadLevel(sceneName);
	}
}
