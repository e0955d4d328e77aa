/*
 * Plays a gift reveal each time the object is enabled, using the amount set beforehand through
 * SetAmount. OnEnable resets the pieces and spins and scales the chest in with iTween over
 * spinTime. AnimateRoutine then enables the Animator to open the chest, spawns coin particles and
 * pops up the bonus text. When the Animator reaches the opened state and finishWaitTime has
 * passed, it credits the coins and raises e_AnimationFinished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GiftAnimator : MonoBehaviour {
    public delegate void GiftEvent();
    public static event GiftEvent e_AnimationFinished;
    public static event GiftEvent e_giftBuildUp;
    public static event GiftEvent e_giftSound;


    public GameObject chest;
    public GameObject coinParticles;
    public Text bonusText;    
    public Transform[] resetTransforms;
    public Vector3 targetRotation;
    public float spinTime;
    public float finishWaitTime;
    public iTween.EaseType easeType;

    private Animator animator;
    private AnimatorStateInfo stateInfo;
    private int openTrigger;
    private int openedStateHash;
    private GameObject coins;
    private bool init;
    private static int giftAmount = 0;

    void Start(){
        animator = GetComponentInChildren<Animator>();
        openTrigger = Animator.StringToHash("Open");
        openedStateHash = Animator.StringToHash("GiftChestOpened");
        init = true;
    }

    /// <summary>
    /// Cached every frame for the wait loop in AnimateRoutine.
    /// </summary>
    void Update() {
        stateInfo = animator.GetCurrentAnimatorStateInfo(0);
    }

    public static void SetAmount(int amount) {
        giftAmount = amount;
    }

    void OnEnable() {
        // On first activation OnEnable can run before Start, so it runs Start itself. The init
        // flag stops Start from running twice.
        if (!init) Start();
        if (animator == null) animator = GetComponent<Animator>();
        foreach(Transform transform in resetTransforms) {
            transform.localRotation = Quaternion.identity;
        }
        if (e_giftBuildUp != null) e_giftBuildUp();
        bonusText.rectTransform.localScale = Vector3.zero;
        bonusText.text = "+" + giftAmount + " COINS!";

        // The Animator stays off for the whole spin and is turned on only when the open trigger
        // fires.
        animator.enabled = false;

        iTween.RotateTo(chest, iTween.Hash("rotation", targetRotation, "time", spinTime, "easetype", easeType, "oncomplete", "OpenChest"));
        iTween.ScaleFrom(chest, iTween.Hash("scale", Vector3.zero, "time", spinTime, "easetype", easeType));

        StartCoroutine(AnimateRoutine());
    }

    private void TriggerBonusText() {
        bonusText.gameObject.SetActive(true);
        // Grows the text from the zero scale set in OnEnable to full size in 0.2 s.
        iTween.ScaleTo(bonusText.gameObject, Vector3.one, 0.2f);
    }

    IEnumerator AnimateRoutine() {
        yield return new WaitForSeconds(spinTime);
        Debug.Log("open chest");
        animator.enabled = true;
        animator.SetTrigger(openTrigger);

        coins = (GameObject)Instantiate(coinParticles, chest.transform.position, Quaternion.identity);
        if (e_giftSound != null) e_giftSound();

        yield return new WaitForSeconds(0.1f);
        TriggerBonusText();

        while (stateInfo.shortNameHash != openedStateHash) yield return null;

        yield return new WaitForSeconds(finishWaitTime);
        Destroy(coins);

        CoinsCollected.Add(giftAmount);
        if (e_AnimationFinished != null) e_AnimationFinished();

        bonusText.gameObject.SetActive(false);
    }
}
