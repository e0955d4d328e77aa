/*
 * Drives the crane claw through one shared Animator held in static fields, so static Animate and
 * IsAnimating work without a reference. Each frame the claw transform copies the follow target's
 * position and its parent's local rotation.
 */
using UnityEngine;

public class Claw : MonoBehaviour {
	public Transform clawTransform;
	public Transform followTransform;
	static Animator animator;
	static int animateTrigger;
	static int animatingState;
	public delegate void ClawEvent();
	public static event ClawEvent e_Grabbed;
	
	void Awake () {
		animator = GetComponent<Animator>();
		animateTrigger = Animator.StringToHash ("Animate");
		animatingState = Animator.StringToHash ("CraneAnimation");
	}

	void Update () {
		clawTransform.position = followTransform.position;
		clawTransform.localRotation = followTransform.parent.localRotation;
	}
	void Grab () {
		if (e_Grabbed != null) {
			e_Grabbed.Invoke();
		}
	}
	public static void Animate () {
		animator.SetTrigger(animateTrigger);
	}
	/// <summary>
	/// False when no Claw has run Awake; otherwise true only while layer 0 is in the CraneAnimation
	/// state.
	/// </summary>
	public static bool IsAnimating () {
		if (animator == null) {
            return false;
        }
        return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == animatingState;
	}
}
