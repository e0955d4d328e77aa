/*
 * On Awake, sets the render queue of every material on this object's renderers and its children's
 * to queueNo.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	public int queueNo;

	protected void Awake()
	{
		List<Material> rendererMats = new List<Material>();

		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			foreach (Material m in r.materials)
			{
				rendererMats.Add(m);
			}
		}

		foreach (Material m in rendererMats)
		{
			m.renderQueue = queueNo;
		}
	}
}
