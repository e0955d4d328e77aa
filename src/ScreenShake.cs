/*
 * Shakes the main camera when CubeController reports a loon hit, a plane hit or a hazard
 * collision, each with its own amount and duration. Every shake first stops any running tween on
 * the camera, so a new hit replaces a shake in progress, then punches the camera's local position.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour {

    Vector3 cameraPos;
    public Vector3 loonShakeAmount;
    public Vector3 deathShakeAmount;
    public Vector3 planeShakeAmount;
    public float loonShakeTime;
    public float planeShakeTime;
    public float deathShakeTime;

    public iTween.EaseType shakeEaseType;

    public GameObject mainCamera;

	void Awake()
    {
        mainCamera = Camera.main.gameObject;

        CubeController.e_StunHazardLoon += LoonShake;
        CubeController.e_StunHazardPlane += PlaneShake;
        CubeController.e_HazardCollision += DeathShake;
    }

    void OnDestroy()
    {
        // The events are static, so unless they are removed here they would keep calling this
        // object after it is destroyed.
        CubeController.e_StunHazardLoon -= LoonShake;
        CubeController.e_StunHazardPlane -= PlaneShake;
        CubeController.e_HazardCollision -= DeathShake;
    }

    void DeathShake()
    {
        iTween.Stop(mainCamera);
        iTween.PunchPosition(mainCamera, iTween.Hash("amount", deathShakeAmount, "time", deathShakeTime, "easeType", shakeEaseType, "onComplete", "ReturnPos", "isLocal", true));
    }

    void LoonShake()
    {
        iTween.Stop(mainCamera);
        iTween.PunchPosition(mainCamera, iTween.Hash("amount", loonShakeAmount, "time", loonShakeTime, "easeType", shakeEaseType, "onComplete", "ReturnPos", "isLocal", true));
    }

    void PlaneShake()
    {
        iTween.Stop(mainCamera);
        iTween.PunchPosition(mainCamera, iTween.Hash("amount", planeShakeAmount, "time", planeShakeTime, "easeType", shakeEaseType, "onComplete", "ReturnPos", "isLocal", true));
    }
	
    /// <summary>
    /// Named as the punch's completion callback; it puts the camera back at its parent's origin.
    /// </summary>
    void ReturnPos()
    {
        mainCamera.transform.localPosition = Vector3.zero;
    }
}
