/*
 * Turns its object about the local z axis every frame by rotationsPerSecond full turns per second,
 * scaled by frame time.
 */
using UnityEngine;

namespace SIS
{
	public class Spin : MonoBehaviour
	{
		public float rotationsPerSecond = 0.1f;

		// Turn around the local z axis at the set speed
		void Update()
		{
			Vector3 euler = transform.localEulerAngles;
			// At 0.1 rotations per second and 60 frames per second, z drops by 36 degrees per
			// second, which is 0.6 degrees each frame.
			euler.z -= rotationsPerSecond * 360f * Time.deltaTime;
			transform.localEulerAngles = euler;
		}
	}
}
