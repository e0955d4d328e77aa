/*
 * While the logo plays, the camera draws only logoMask. Once the Animator first reaches the "End"
 * state, social sign-in is requested and a timeout starts. Whichever finishes first, the sign-in
 * reply or the timeout, calls Finished. Finished raises e_animationFinished and restores the full
 * culling mask. The answered and timedOut flags make the later path skip Finished, so it runs
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoAnimationController : MonoBehaviour {    
    public delegate void LogoEvent();
    public static event LogoEvent e_animationFinished;

    public float socialTimeOut;

    private Animator animator;
    private int finishedHash;
    private bool finished;
    private bool timedOut;
    private bool answered;
    public LayerMask logoMask;
    public LayerMask everythingMask;

    void Start() {
        finishedHash = Animator.StringToHash("End");
        animator = GetComponent<Animator>();
        Camera.main.cullingMask = logoMask;
    }

    void Update() {
        // The finished flag keeps the sign-in request from repeating while the state stays "End".
        if(animator.GetCurrentAnimatorStateInfo(0).shortNameHash == finishedHash && !finished) {
            finished = true;
            SocialAPI.instance.AuthenticateLocalUser((bool success) => {
                answered = true;
                if(!timedOut) Finished();
                if (success) {
                    Debug.Log("GOOGLE PLAY SERVICES AUTHENTICATION SUCCESSFUL");
                } else {
                    Debug.Log("GOOGLE PLAY SERVICES AUTHENTICATION FAILED");
                }
            });
            StartCoroutine(SocialAPITimeout());
        }
    }

    private void Finished() {
        if(e_animationFinished != null) e_animationFinished();
        Camera.main.cullingMask = everythingMask;
    }

    private IEnumerator SocialAPITimeout() {
        yield return new WaitForSeconds(socialTimeOut);
        timedOut = true;
        if(!answered) Finished();
    }
}
