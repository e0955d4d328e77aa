/*
 * On each play event, swaps the boundary under this object for a randomly picked prefab instance,
 * points the camera's bounds at the new one and restores the original local position.
 */
using UnityEngine;

public class BoundaryManager : MonoBehaviour {
    public GameObject[] boundaryPrefabs;
    public GameObject currentBoundary;

    GameObject newBoundary,boundaryCache;
    Vector3 boundaryPos;

	public GameObject boundaryParent;
	// Use this for initialization
	void Awake () {
        NewGUI.e_Play += SetUpBoundary;
        currentBoundary  = transform.GetChild(0).gameObject;
        boundaryPos = currentBoundary.transform.localPosition;
    }

    void SetUpBoundary()
    {
        // boundaryPrefabs needs at least one entry, since Random.Range(0, 0) returns 0 and that
        // index is read next.
        int rand = Random.Range(0,boundaryPrefabs.Length);
        newBoundary = boundaryPrefabs[rand];
        if(currentBoundary != newBoundary)
        {
            Destroy(currentBoundary);
            currentBoundary = Instantiate(newBoundary, Vector3.zero, Quaternion.identity) as GameObject;
            // Child 2 of the new boundary becomes the top-right bound and child 3 the bottom-left,
            // so each prefab needs four or more children in that order.
            CameraController.instance.topRightBounds = currentBoundary.transform.GetChild(2);
            CameraController.instance.bottomLeftBounds = currentBoundary.transform.GetChild(3);
            currentBoundary.transform.parent = boundaryParent.transform;
            currentBoundary.transform.localPosition = boundaryPos;
        }
    }

	void Start () {
	    
	}
    void Update () {
	}
}
