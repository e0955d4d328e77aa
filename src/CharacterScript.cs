/*
 * Animates a character built from several parts: once active, it records each part's resting local
 * rotation and position, then AnimateBody snaps the parts back to that pose and tweens each to a
 * set rotation and offset, while ReturnAnimation tweens them back. bits, startRots, startPos,
 * waggleDirs, moveDirs, moveAmounts and moveByAmounts are read by the same index up to noOfBits -
 * 1, so each must be at least that long. DetatchChild and DestroyBits separately fling and remove
 * the detachable parts.
 */
using UnityEngine;
using System.Collections;

public class CharacterScript : MonoBehaviour {
    /// <summary>
    /// Set in Start, not Awake, so it is null to other scripts until this object's Start has run.
    /// </summary>
    public static CharacterScript instance { get; private set; }
    bool didTail = false;
    //rotation (the resting rotations of different bits)
    public Vector3[] startRots, startPos;
    public int noOfBits;

    //destroyable parts
    public GameObject[] detatchables;
    public GameObject[] bits;

    //waggle directions, defaults to the enums below
    public WaggleDir[] waggleDirs;
    public MoveDir[] moveDirs;

    //amounts to rotate on waggle
    public int[] moveAmounts;
    public float[] moveByAmounts;

    //script only runs once activated is set to true
    public bool activated = false;

    string moveName, waggleName;

    GameObject objCache;

    public int spazTimes;
    public float spazFrequency;

    public bool lostBits;

    public enum MoveDir { x, y, z };
   public enum WaggleDir { x, y, z };

    void Awake()
    {
    }

    // Use this for initialization
	void Start () {
        instance = this;
        lostBits = false;

        // Until BecomeActive finishes, activated is false and AnimateBody and ReturnAnimation do
        // nothing.
        StartCoroutine(BecomeActive());
    }

    public void DestroyBits()
    {
        // Destroys every detachable part whether or not it was detached first.
        for (int i = 0; i < detatchables.Length; i++)
        {
            Destroy(detatchables[i]);
        }
    }

    /// <summary>
    /// Only the first call acts while lostBits is false, which also keeps a second Rigidbody2D from
    /// being added; lostBits is set after the loop either way.
    /// </summary>
    public void DetatchChild(Vector3 hitDir)
    {
        if (!lostBits)
        {
            for (int i = 0; i < detatchables.Length; i++)
            {
                detatchables[i].transform.parent = null;
                detatchables[i].transform.position = new Vector3(detatchables[i].transform.position.x, detatchables[i].transform.position.y, detatchables[i].transform.position.z - 15f);
                detatchables[i].AddComponent<Rigidbody2D>().AddTorque(5f, ForceMode2D.Impulse);
                // Each part is launched by an impulse of hitDir scaled by 9, together with a
                // torque impulse of 5.
                detatchables[i].GetComponent<Rigidbody2D>().velocity = new Vector3();
                detatchables[i].GetComponent<Rigidbody2D>().AddForce(hitDir * 9f, ForceMode2D.Impulse);
            }
        }
        lostBits = true;
    }

    void Activate()
    {
        if (activated)
        {
            // With noOfBits of 0 or 1 only index 0 is used, so bits[0] must exist.
            if (noOfBits > 1)
            {
                for (int i = noOfBits-1; i >= 0; i--)
                {
                    startRots[i] = bits[i].transform.localEulerAngles;
                    startPos[i] = bits[i].transform.localPosition;
                }
            }
            else
            {
                startRots[0] = bits[0].transform.localEulerAngles;
                startPos[0] = bits[0].transform.localPosition;
            }
        }
      
    }

    IEnumerator BecomeActive()
    {
        // Waits while the object is inactive in the hierarchy and its parent is named "Cube";
        // activation happens on the first frame that condition fails.
        while (!gameObject.activeInHierarchy && transform.parent.name == "Cube")
        {
            yield return null;
        }
        activated = true;
        Activate();
    }

    public void AnimateBody()
    {
        if (activated)
        {
            if (noOfBits > 1)
            {
                // Cancelling tweens and snapping to the rest pose first makes every call start
                // from the same pose, so repeated calls do not stack offsets.
                for (int i = noOfBits-1; i >= 0; i--)
                {
                    LeanTween.cancel(bits[i]);
                    bits[i].transform.localEulerAngles = startRots[i];
                    bits[i].transform.localPosition = startPos[i];
                }
            }
            else {
                LeanTween.cancel(bits[0]);
                bits[0].transform.localEulerAngles = startRots[0];
                bits[0].transform.localPosition = startPos[0];
            }

            if (noOfBits > 1)
            {
                for (int i = noOfBits-1; i >= 0; i--)
                {


                    if (waggleDirs[i] == WaggleDir.x)
                    {
                        waggleName = "x";
                        // The rotation target is absolute: the chosen axis goes to moveAmounts[i]
                        // and the other two to 0, reached over 1.3 s with ease-out.
                        LeanTween.rotateLocal(bits[i], new Vector3(moveAmounts[i], 0, 0), 1.3f).setEase(LeanTweenType.easeOutQuad);
                    }
                    else if (waggleDirs[i] == WaggleDir.y)
                    {
                        waggleName = "y";
                        LeanTween.rotateLocal(bits[i], new Vector3(0, moveAmounts[i], 0), 1.3f).setEase(LeanTweenType.easeOutQuad);
                    }
                    else if (waggleDirs[i] == WaggleDir.z)
                    {
                        waggleName = "z";
                        LeanTween.rotateLocal(bits[i], new Vector3(0, 0, moveAmounts[i]), 1.3f).setEase(LeanTweenType.easeOutQuad);
                    }

                    if (moveDirs[i] == MoveDir.x)
                    {
                        moveName = "x";
                        // The move target is relative to the rest position just restored; e.g.
                        // rest (0, 1, 0), axis y and 0.5 give (0, 1.5, 0) over 0.76 s.
                        LeanTween.moveLocal(bits[i], bits[i].transform.localPosition + new Vector3(moveByAmounts[i], 0, 0), 0.76f);
                    }
                    else if (moveDirs[i] == MoveDir.y)
                    {
                        moveName = "y";
                        LeanTween.moveLocal(bits[i], bits[i].transform.localPosition + new Vector3(0, moveByAmounts[i], 0), 0.76f);
                    }
                    else if (moveDirs[i] == MoveDir.z)
                    {
                        moveName = "z";
                        LeanTween.moveLocal(bits[i], bits[i].transform.localPosition + new Vector3(0, 0, moveByAmounts[i]), 0.76f);
                    }

                    // Clearing didTail here lets a later ReturnAnimation run its single-part
                    // branch.
                    didTail = false;
                }
            }
            else {
                if (waggleDirs[0] == WaggleDir.x)
                {
                    waggleName = "x";
                    LeanTween.rotateLocal(bits[0].gameObject, new Vector3(moveAmounts[0], 0, 0), 1.3f).setEase(LeanTweenType.easeOutQuad);
                }

                if (waggleDirs[0] == WaggleDir.y)
                {
                    waggleName = "y";
                    LeanTween.rotateLocal(bits[0].gameObject, new Vector3(0, moveAmounts[0], 0), 1.3f).setEase(LeanTweenType.easeOutQuad);
                }

                if (waggleDirs[0] == WaggleDir.z)
                {
                    waggleName = "z";
                    LeanTween.rotateLocal(bits[0].gameObject, new Vector3(0,0, moveAmounts[0]), 1.3f).setEase(LeanTweenType.easeOutQuad);
                }

                if (moveDirs[0] == MoveDir.x)
                {
                    moveName = "x";
                    LeanTween.moveLocal(bits[0], bits[0].transform.localPosition + new Vector3(moveByAmounts[0], 0, 0), 0.76f);
                }

                if (moveDirs[0] == MoveDir.y)
                {
                    moveName = "y";
                    LeanTween.moveLocal(bits[0], bits[0].transform.localPosition + new Vector3(0, moveByAmounts[0], 0), 0.76f);
                }

                if (moveDirs[0] == MoveDir.z)
                {
                    moveName = "z";
                    LeanTween.moveLocal(bits[0], bits[0].transform.localPosition + new Vector3(0, 0, moveByAmounts[0]), 0.76f);
                }

            }
        }
    }

    public void ReturnAnimation()
    {
        if (activated)
        {
            if (noOfBits > 1)
            {
                for (int i = noOfBits-1; i >= 0; i--)
                {
                    objCache = bits[i];
                    // Cancelling first stops any running waggle or move tween so it does not fight
                    // the return tween.
                    LeanTween.cancel(objCache);
                    LeanTween.rotateLocal(bits[i], startRots[i], 1.3f).setEase(LeanTweenType.easeOutQuad);
                    LeanTween.moveLocal(bits[i], startPos[i], 1.3f).setEase(LeanTweenType.easeOutQuad);
                }
            }
            else if (!didTail)
            {
                // The single-part return runs only while didTail is false.
                LeanTween.cancel(bits[0]);
                LeanTween.rotateLocal(bits[0], startRots[0], 1.3f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.moveLocal(bits[0], startPos[0], 1.3f).setEase(LeanTweenType.easeOutQuad);
            }
        }
    }
}
