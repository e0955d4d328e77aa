/*
 * Animates two-part select buttons whose left and right halves share one split point: the left
 * rect's right anchor and the right rect's left anchor both follow a static split proportion
 * shared by every instance. Each live instance registers in a static pool so the static methods
 * can split, snap or set button states on all of them at once. Each half can be inactive
 * (inactiveColor, button off), active (its original colour) or flashing, where a coroutine
 * alternates its colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//both sides of button sit ontop of each other, split var lerps between the preferd sizes

public class CharacterSelectButton : MonoBehaviour {
    static List<CharacterSelectButton> pool;

    /// <summary>
    /// Static, so Split or SetInstant on any one button moves every button; each Awake also resets
    /// it to that button's testProportion.
    /// </summary>
    static float splitProportion;

    public RectTransform leftRect, rightRect;

    public float animateSpeed, flashTime;

    Image leftImage, rightImage;

    Button leftButton, rightButton;

    public Color inactiveColor, flashColour;

    Color leftColor, rightColor;

    public enum ButtonState {inactive,active,flashing };

    IEnumerator leftRoutine, rightRoutine;

    [Range(0f,1f)]
    public float testProportion;

    public ButtonState leftButtonTest, rightButtonTest;

    public bool test = false;
	// Use this for initialization
	void Awake () {
        if(pool == null)
        {
            pool = new List<CharacterSelectButton>();
        }
        pool.Add(this);
        leftImage = leftRect.GetComponent<Image>();
        rightImage = rightRect.GetComponent<Image>();

        leftColor = leftImage.color;
        rightColor = rightImage.color;

        leftButton = leftRect.GetComponent<Button>();
        rightButton = rightRect.GetComponent<Button>();

        test = false;

        SetInstant(testProportion);
    }
	
	// Update is called once per frame
	void Update () {
        splitProportion = Mathf.Clamp01(splitProportion);
        // Eases toward the split by animateSpeed * deltaTime of the remaining gap each frame; e.g.
        // speed 10 at 0.016 s closes 16% per frame, and with a split of 0.3 the left anchorMax.x
        // and right anchorMin.x both approach 0.3.
        leftRect.anchorMax = Vector2.Lerp(leftRect.anchorMax, new Vector2(splitProportion, 1f), animateSpeed * Time.deltaTime);
        rightRect.anchorMin = Vector2.Lerp(rightRect.anchorMin, new Vector2(splitProportion,0f), animateSpeed * Time.deltaTime);
    }

    void OnDestroy()
    {
        pool.Remove(this);
    }

    void OnDisable()
    {
        // Unity stops coroutines when the object is deactivated, so clearing the handles lets the
        // next flashing request start a new Flash instead of being skipped.
        leftRoutine = null;
        rightRoutine = null;
    }

    public static void SplitAll(float split)
    {
        for (int i = 0; i < pool.Count; i++)
        {
            pool[i].Split(split);
        }
    }

    public static void SetAllInstant(float proportion)
    {
        for (int i = 0; i < pool.Count; i++)
        {
            pool[i].SetInstant(proportion);
        }
    }

    public void Split(float split)
    {
        splitProportion = Mathf.Clamp01(split);
    }

    /// <summary>
    /// Snaps this button's anchors without easing; the static split changes too, so the other
    /// buttons ease toward it.
    /// </summary>
    public void SetInstant(float proportion)
    {
        proportion = Mathf.Clamp01(proportion);
        splitProportion = proportion;
        leftRect.anchorMax = new Vector2(splitProportion, 1f);
        rightRect.anchorMin = new Vector2(splitProportion, 0f);
    }

    public static void SetallButtons(ButtonState leftButtonState, ButtonState rightButtonState)
    {
        for (int i = 0; i < pool.Count; i++)
        {
            pool[i].SetButtons(leftButtonState,rightButtonState);
        }
    }

    public void SetButtons(ButtonState leftButtonState, ButtonState rightButtonState)
    {

        // A running flash keeps going when flashing is requested again and is stopped for any
        // other state, before the new colour is applied.
        if (leftRoutine != null && leftButtonState != ButtonState.flashing)
        {
            StopCoroutine(leftRoutine);
            leftRoutine = null;
        }

        if(rightRoutine != null && rightButtonState != ButtonState.flashing)
        {
            StopCoroutine(rightRoutine);
            rightRoutine = null;
        }

        switch (leftButtonState)
        {
            case ButtonState.active:
                leftImage.color = leftColor;
                leftButton.enabled = true;
                break;

            case ButtonState.flashing:
                if (leftRoutine == null)
                {
                    // StartCoroutine needs an active object, so the button's object is activated
                    // first.
                    if (!this.gameObject.activeInHierarchy)
                    {
                        this.gameObject.SetActive(true);
                    }

                    leftButton.enabled = true;
                    leftRoutine = Flash(leftImage, leftColor);
                    StartCoroutine(leftRoutine);
                }
                break;

            case ButtonState.inactive:
                leftImage.color = inactiveColor;
                leftButton.enabled = false;
                break;
        }

        switch (rightButtonState)
        {
            case ButtonState.active:
                rightImage.color = rightColor;
                rightButton.enabled = true;
                break;

            case ButtonState.flashing:
                if (rightRoutine == null)
                {
                    if (!this.gameObject.activeInHierarchy)
                    {
                        this.gameObject.SetActive(true);
                    }

                    rightButton.enabled = true;
                    rightRoutine = Flash(rightImage, rightColor);
                    StartCoroutine(rightRoutine);

                }
                break;


                case ButtonState.inactive:
                rightImage.color = inactiveColor;
                rightButton.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Toggles between flashColour and the stored colour every flashTime seconds until stopped,
    /// starting with flashColour.
    /// </summary>
    IEnumerator Flash(Image image, Color originalColour)
    {
        bool flash = true;

        while (true)
        {
            image.color = flash ? flashColour : originalColour;
            flash = !flash;
            yield return new WaitForSeconds(flashTime);
        }
       
    }
}
