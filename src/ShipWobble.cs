/*
 * Gives an object an endless gentle wobble: two ping-pong iTweens ease it toward a random rotation
 * and toward a random offset from its start position, taking 4 seconds each way. Disabling stops
 * the tweens, and re-enabling starts them again with fresh random targets.
 */
using UnityEngine;

public class ShipWobble : MonoBehaviour {

    public float speed;

    public float wobbleAmount;
    public float bobAmount;

    Vector3 startPos;

    void Start()
    {
        startPos = transform.position;

        // The z tilt is limited to half the wobbleAmount range allowed on the other two axes.
        Vector3 rotation = new Vector3(Random.Range(-wobbleAmount, wobbleAmount), Random.Range(-wobbleAmount, wobbleAmount), Random.Range(-wobbleAmount/2, wobbleAmount/2));
        iTween.RotateTo(gameObject, iTween.Hash("time", 4, "rotation", rotation, "easetype", iTween.EaseType.easeInOutSine, "loopType", "pingPong"));

        Vector3 position = new Vector3(startPos.x + Random.Range(-bobAmount,bobAmount), startPos.y + Random.Range(-bobAmount, bobAmount), startPos.z);
        iTween.MoveTo(gameObject, iTween.Hash("time", 4, "position", position, "easetype", iTween.EaseType.easeInOutSine, "loopType", "pingPong"));
    }

    void OnDisable()
    {
        iTween.Stop(gameObject);
    }

    void OnEnable()
    {
        Vector3 rotation = new Vector3(Random.Range(-wobbleAmount, wobbleAmount), Random.Range(-wobbleAmount, wobbleAmount), Random.Range(-wobbleAmount / 2, wobbleAmount / 2));
        iTween.RotateTo(gameObject, iTween.Hash("time", 4, "rotation", rotation, "easetype", iTween.EaseType.easeInOutSine, "loopType", "pingPong"));

        // Offsets are taken from the position recorded in Start, not from wherever the tween last
        // left the object.
        Vector3 position = new Vector3(startPos.x + Random.Range(-bobAmount, bobAmount), startPos.y + Random.Range(-bobAmount, bobAmount), startPos.z);
        iTween.MoveTo(gameObject, iTween.Hash("time", 4, "position", position, "easetype", iTween.EaseType.easeInOutSine, "loopType", "pingPong"));
    }
}
