/*
 * Emits an occasional single particle from a system on the cube and briefly frees it into world
 * space so the particle stays behind. Every 2, 3 or 4 s (integer Random.Range excludes 5), if the
 * cube is not jumping, one particle is angled by facing and emitted. Detaching happens 0.1 s
 * later, or at once if a jump comes during the 1 s emitting window. The detached flag keeps
 * detaches from overlapping. DetachRoutine restores the parent and start position after 2 s.
 */
using UnityEngine;
using System.Collections;

public class LovelyController : MonoBehaviour {

    private ParticleSystem lovely;
    private GameObject lovelyObject;
    private Transform par;
    private Vector3 startPos;

    private bool detached = false;
    private bool emitting = false;

    private void Start() {
        lovely = GetComponent<ParticleSystem>();
        lovelyObject = lovely.gameObject;
        startPos = lovelyObject.transform.localPosition;
        par = lovelyObject.transform.parent;
        StartCoroutine(EmitRoutine());
    }

    private void OnEnable() {
        CubeController.e_Jump += HandleJump;
    }

    private void OnDisable() {
        CubeController.e_Jump -= HandleJump;
    }

    private void OnDestroy() {
        CubeController.e_Jump -= HandleJump;
    }

    private void HandleJump() {
        if (CubeController.CurrentState == CubeController.State.Jumping && !detached && emitting) {
            detached = true;
            StartCoroutine(DetachRoutine());
        }
    }

    private IEnumerator EmitRoutine() {
        while (true) {
            // If the stored parent no longer exists, this object destroys itself.
            if(par == null) Destroy(gameObject);
            yield return new WaitForSeconds(UnityEngine.Random.Range(2, 5));
            if (CubeController.CurrentState != CubeController.State.Jumping) {
                lovelyObject.transform.localRotation = Quaternion.Euler(0, CubeController.FacingRight? -45 : 45, 0);
                lovely.Emit(1);
                emitting = true;
                yield return new WaitForSeconds(0.1f);
                if (!detached) StartCoroutine(DetachRoutine());
                yield return new WaitForSeconds(0.9f);
                emitting = false;
            }
        }
    }

    private IEnumerator DetachRoutine() {
        lovelyObject.transform.SetParent(null);
        yield return new WaitForSeconds(2f);
        lovelyObject.transform.SetParent(par);
        lovelyObject.transform.localPosition = startPos;
        detached = false;
    }
}
