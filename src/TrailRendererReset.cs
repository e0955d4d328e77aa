/*
 * Hides the attached TrailRenderer while the cube is inactive by setting its time to -1, and
 * otherwise restores the trail time read at Start.
 */
using UnityEngine;

/// <summary>
/// So the trailrenderer doesn't show on start.
/// </summary>
public class TrailRendererReset : MonoBehaviour {

	private TrailRenderer trail;
	private float trailTime;

	void Start () 
	{
		trail = GetComponent <TrailRenderer> ();
		
		if(trail != null)
		{
			trailTime = trail.time;
		}
	}
	
	void Update () 
	{
		if(trail != null)
		{
			trail.time = CubeController.CurrentState == CubeController.State.Inactive ? -1 : trailTime;
		}
	}
}
