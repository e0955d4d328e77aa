/*
 * Places the four boundary objects on the edges of the camera's bounds rectangle, each centred
 * along its own edge, once at startup.
 */
using UnityEngine;

public class Boundaries : MonoBehaviour
{
    public GameObject leftBoundary, rightBoundary, topBoundary, bottomBoundary;

    void Start()
    {
		// Centers boundaries collider around the centre of the screen
        Vector3 middle = (CameraController.BottomLeft + CameraController.TopRight) / 2;
		leftBoundary.transform.position = new Vector3(CameraController.BottomLeft.x, middle.y, 0);
		rightBoundary.transform.position = new Vector3(CameraController.TopRight.x, middle.y, 0);
		topBoundary.transform.position = new Vector3(middle.x, CameraController.TopRight.y,0);
		// The bottom boundary sits 3 units below the lower bound rather than on it.
		bottomBoundary.transform.position = new Vector3(middle.x, CameraController.BottomLeft.y + -3,0);

    }
}
