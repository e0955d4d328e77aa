/*
 * Removes each OutlineGenerator on this object and its active children, once per time the flag is
 * set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OutlineDestroy : MonoBehaviour 
{
	public bool destroy = true;
	
	void Update () 
	{
		if (destroy)
		{
			destroy = false;
			DestroyOutlines();
		}
	}
	
	void DestroyOutlines()
	{
		// Inactive children are skipped.
		var outlines = GetComponentsInChildren<OutlineGenerator>();
		foreach (var outline in outlines)
		{
			DestroyImmediate(outline);
		}
	}
}
