/*
 * Shows a randomly chosen unlocked character, other than the selected one, inside animTransform
 * and triggers its animation after random delays. A static dictionary shared by all instances
 * marks which characters are still free, so instances avoid picking the same one. Disabling any
 * instance destroys its copy, restores the transform and discards the dictionary, so the
 * dictionary is rebuilt on the next pick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CritterAnimator : MonoBehaviour {

    static Dictionary<GameObject, bool> availableCharacters;

    public Transform animTransform;
    Animator animator;
    int nextTrigger, resetTrigger;
    GameObject myCritter;
    Vector3 startPos;
    Quaternion startRot;
    bool startSwitch = true;

    void Awake()
    {
        animator = GetComponent<Animator>();
        nextTrigger = Animator.StringToHash("Next");
        resetTrigger = Animator.StringToHash("Reset");
        startPos = animTransform.localPosition;
        startRot = animTransform.localRotation;
    }

	void Start () 
    {
		GetCritter();
	}

    void OnDisable()
    {
        animTransform.localPosition = startPos;
        animTransform.localRotation = startRot;
        Destroy(myCritter);
        availableCharacters = null;
    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first activation, and Start already picks a character,
        // so only later enables pick here.
        if(!startSwitch)
        {
            GetCritter();
        }
        startSwitch = false;
        StartCoroutine(AnimateRoutine());
    }

    void GetCritter()
    {
        if (availableCharacters == null)
        {
            List<GameObject> characters = CharacterSelector.instance.GetUnlockedCharacters();
            // Every unlocked character starts out free, except the currently selected one.
            availableCharacters = characters.ToDictionary(g => g, g => true);
            availableCharacters[CharacterSelector.instance.GetSelectedCharacter()] = false;
        }

        List<GameObject> available = availableCharacters.Where(p => p.Value).Select(p => p.Key).ToList();
        if (available.Count > 0)
        {
            GameObject set = available[Random.Range(0, available.Count)];

            availableCharacters[set] = false;
            SetCritter(Instantiate(set));
        }
    }

    void SetCritter(GameObject critter)
    {
        myCritter = critter;
        myCritter.transform.SetParent(animTransform);
        myCritter.transform.localPosition = Vector3.zero;
        myCritter.transform.localScale = Vector3.one;
        myCritter.transform.localRotation = Quaternion.identity;
    }
	
    void FinishedAnimating()
    {
        StartCoroutine(AnimateRoutine());
    }

    IEnumerator AnimateRoutine()
    {
        // Waits 0 to 5 seconds, then fires Next only if a character was placed; FinishedAnimating
        // starts the wait again.
        yield return new WaitForSeconds(Random.Range(0f, 5f));
        if (myCritter != null)
            animator.SetTrigger(nextTrigger);
        
    }

}
