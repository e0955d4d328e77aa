/*
 * Drives the objectives panel shown between runs. Three rows show each ObjectiveManager slot's
 * current objective, and each slot has a "next" row parked two screen widths to the left. Animate
 * runs AnimateRoutine: it stamps checkmarks on completed slots, advances the manager, then slides
 * completed rows right while their replacements slide in, and waits for a tap. A tap outside
 * gameplay stops the routine, advances the objectives at end of frame and resets the panel, so
 * skipping still records completions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ObjectiveScreen : MonoBehaviour
{
	
	public static ObjectiveScreen instance;

	public delegate void ObjectiveAnimationEvent();

	public static event ObjectiveAnimationEvent e_objectiveStamp;
	public float checkmarkAnimateTime;
	public float objectiveAnimateTime;
	public float waitAfterAnimate;
	public RectTransform objOne,objTwo,objThree, nextObjOne, nextObjTwo, nextObjThree, checkmarkOne, checkmarkTwo, checkmarkThree; 

	public Text objectiveCharacterText;

    private Text objOneText;
	private Text objTwoText;
	private Text objThreeText;
	private Text nextObjOneText;
	private Text nextObjTwoText;
	private Text nextObjThreeText;

	private Vector2 objOneStart, objTwoStart, objThreeStart, nextObjOneStart, nextObjTwoStart, nextObjThreeStart;

	private bool finished;
	private bool animating = true;

	void Awake()
	{
		instance = this;
	    objOneText = objOne.GetComponentInChildren<Text>();
        objTwoText = objTwo.GetComponentInChildren<Text>();
        objThreeText = objThree.GetComponentInChildren<Text>();
        nextObjOneText = nextObjOne.GetComponentInChildren<Text>();
        nextObjTwoText = nextObjTwo.GetComponentInChildren<Text>();
        nextObjThreeText = nextObjThree.GetComponentInChildren<Text>();

		objOneStart = objOne.anchoredPosition;
		// Next rows start two screen widths left of their slot; the width is read only here, so a
		// later resize keeps the old offset.
		nextObjOneStart = objOneStart + new Vector2(-Screen.width * 2, 0);
		objTwoStart = objTwo.anchoredPosition;
		nextObjTwoStart = objTwoStart + new Vector2(-Screen.width * 2, 0);
		objThreeStart = objThree.anchoredPosition;
		nextObjThreeStart = objThreeStart + new Vector2(-Screen.width * 2, 0);
	}

	void OnEnable()
	{
		Reset();
	}

	void Update()
	{
		// A tap outside gameplay skips the animation. IncrementObjectives runs at end of frame and
		// does nothing for slots AnimateRoutine already advanced, since it acts only on slots
		// still flagged complete.
		if (Input.GetMouseButtonDown(0))
			if (GameController.CurrentState != GameController.State.Gameplay)
			{
				StopCoroutine("AnimateRoutine");
				animating = false;
				StartCoroutine(ResetWaitForEndOfFrame());
			}
	}

	IEnumerator ResetWaitForEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		ObjectiveManager.instance.IncrementObjectives();
		Reset();
	}

	void SetObjectiveCharacterText(int no)
	{
		objectiveCharacterText.text = no + " MORE FOR A NEW CHARACTER!";
	}

	void Reset()
	{
		//set positions
		objOne.anchoredPosition = objOneStart;
		objTwo.anchoredPosition = objTwoStart;
		objThree.anchoredPosition = objThreeStart;
		nextObjOne.anchoredPosition = nextObjOneStart;
		nextObjTwo.anchoredPosition = nextObjTwoStart;
		nextObjThree.anchoredPosition = nextObjThreeStart;
		checkmarkOne.localScale = Vector3.zero;
		checkmarkTwo.localScale = Vector3.zero;
		checkmarkThree.localScale = Vector3.zero;

		// A negative count hides the character line, and so does the paused state.
		int objectivesLeft = CharacterSelector.instance.ObjectivesToNextCharacter();

		if (objectivesLeft >= 0 && !NewGUI.isPaused)
		{
			objectiveCharacterText.enabled = true;
			SetObjectiveCharacterText(objectivesLeft);
		}
		else
			objectiveCharacterText.enabled = false;

		nextObjOneText.text = string.Empty;
		nextObjTwoText.text = string.Empty;
		nextObjThreeText.text = string.Empty;
		nextObjOne.gameObject.SetActive(false);
		nextObjTwo.gameObject.SetActive(false);
		nextObjThree.gameObject.SetActive(false);

		var obj = ObjectiveManager.instance.GetObjective(1);

		if (obj != null)
		{
			objOne.gameObject.SetActive(true);
			objOneText.text = obj.GetDescription();
		}
		else
			objOne.gameObject.SetActive(false);

		obj = ObjectiveManager.instance.GetObjective(2);

		if (obj != null)
		{
			objTwo.gameObject.SetActive(true);
			objTwoText.text = obj.GetDescription();
		}
		else
			objTwo.gameObject.SetActive(false);

		obj = ObjectiveManager.instance.GetObjective(3);

		if (obj != null)
		{
			objThree.gameObject.SetActive(true);
			objThreeText.text = obj.GetDescription();
		}
		else
			objThree.gameObject.SetActive(false);
	}

	public void FillCheckMark(int mark)
	{
		switch (mark)
		{
			case 1:
				checkmarkOne.localScale = Vector3.one;
				break;
			case 2:
				checkmarkTwo.localScale = Vector3.one;
				break;
			case 3:
				checkmarkThree.localScale = Vector3.one;
				break;
		}
	}

	/// <summary>
	/// Callers yield on this. It starts AnimateRoutine by name so that Update's StopCoroutine can
	/// cancel it, waits for the animating flag to clear, resets the panel to show the new
	/// objectives, then waits for another tap.
	/// </summary>
	public IEnumerator Animate()
	{
		StartCoroutine("AnimateRoutine");

		if (e_objectiveStamp != null)
			e_objectiveStamp();

		while (animating)
			yield return null;
		yield return null;
		bool waiting = true;
		Reset();
		while (waiting)
		{
			if (Input.GetMouseButtonDown(0))
				waiting = false;
			yield return null;
		}
	}

	/// <summary>
	/// Only slots that have a current objective flagged complete by the manager animate; the flags
	/// are captured here, before IncrementObjectives clears them.
	/// </summary>
	private IEnumerator AnimateRoutine()
	{
		animating = true;

		bool oneNull, twoNull, threeNull, animOne, animTwo, animThree;

		oneNull = ObjectiveManager.instance.GetObjective(1) == null;
        twoNull = ObjectiveManager.instance.GetObjective(2) == null;
        threeNull = ObjectiveManager.instance.GetObjective(3) == null;

        animOne = oneNull ? false : ObjectiveManager.instance.SlotOneComplete;
        animTwo = twoNull ? false : ObjectiveManager.instance.SlotTwoComplete;
        animThree = threeNull ? false : ObjectiveManager.instance.SlotThreeComplete;
        
		int objectivesLeft = CharacterSelector.instance.ObjectivesToNextCharacter();
		if (objectivesLeft != -1)
		{
			SetObjectiveCharacterText(Mathf.Max(objectivesLeft, 0));

		}
		else
			objectiveCharacterText.text = string.Empty;

		yield return new WaitForSeconds(0.1f); //wait for any sound so they don't cancel out

		int achievementNo = ObjectiveManager.instance.GetCompletedObjectives() / 5;

		// -1 means no character is left and the counter is skipped. Otherwise each animated slot
		// lowers the count, floored at 0; e.g. 2 left with three slots completed gives 0. Reaching
		// 0 unlocks achievement (completed / 5) + 1, where completed is counted before this run's
		// objectives are added, so 12 gives 3.
		if (objectivesLeft != -1)
		{
			if (animOne)
				objectivesLeft--;
			if (animTwo)
				objectivesLeft--;
			if (animThree)
				objectivesLeft--;
			objectivesLeft = Mathf.Max(objectivesLeft, 0);
            objectiveCharacterText.text = objectivesLeft + " MORE TO UNLOCK A NEW CHARACTER!";
            if (objectivesLeft == 0)
            {
                SocialAPI.instance.UnlockAchievement(achievementNo + 1);
            }
		}

		float timer = 0;

		// Checkmarks shrink from double size to normal over checkmarkAnimateTime, and the
		// character line pulses with them unless the count is -1.
		while (timer <= checkmarkAnimateTime && animating)
		{
			Vector3 checkmarkScale = Vector3.Lerp(new Vector3(2, 2, 2), Vector3.one, timer / checkmarkAnimateTime);
			if (animOne)
				checkmarkOne.localScale = checkmarkScale;
			if (animTwo)
				checkmarkTwo.localScale = checkmarkScale;
			if (animThree)
				checkmarkThree.localScale = checkmarkScale;
			if (objectivesLeft >= 0)
				objectiveCharacterText.rectTransform.localScale = checkmarkScale;
			timer += Time.deltaTime;
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		// Advancing here, after the checkmarks, lets GetObjective return each slot's next
		// objective for the incoming rows; a slot whose chain is now used up gets no incoming row.
		ObjectiveManager.instance.IncrementObjectives();

		var obj = ObjectiveManager.instance.GetObjective(1);

		if (obj != null && animOne)
		{
			nextObjOne.gameObject.SetActive(true);
			nextObjOneText.text = obj.GetDescription();
		}
		else
			nextObjOne.gameObject.SetActive(false);

		obj = ObjectiveManager.instance.GetObjective(2);

		if (obj != null && animTwo)
		{
			nextObjTwo.gameObject.SetActive(true);
			nextObjTwoText.text = obj.GetDescription();
		}
		else
			nextObjTwo.gameObject.SetActive(false);

		obj = ObjectiveManager.instance.GetObjective(3);

		if (obj != null && animThree)
		{
			nextObjThree.gameObject.SetActive(true);
			nextObjThreeText.text = obj.GetDescription();
		}
		else
			nextObjThree.gameObject.SetActive(false);

		timer = 0;
		bool endSwitch = false;

		// The loop runs one extra frame with the timer clamped to objectiveAnimateTime, so rows
		// land exactly at the lerp's end; e.g. with 0.5 s and a frame reaching 0.52 s, that frame
		// draws at 0.5.
		while ((timer < objectiveAnimateTime || !endSwitch) && animating)
		{
			if (timer > objectiveAnimateTime)
			{
				timer = objectiveAnimateTime;
				endSwitch = true;
			}
			if (animOne)
			{
				objOne.anchoredPosition = Vector2.Lerp(objOneStart, objOneStart + new Vector2(Screen.width * 2, 0), timer / objectiveAnimateTime);
				if (nextObjOne.gameObject.activeSelf)
					nextObjOne.anchoredPosition = Vector2.Lerp(nextObjOneStart, objOneStart, timer / objectiveAnimateTime);
			}
			if (animTwo)
			{
				objTwo.anchoredPosition = Vector2.Lerp(objTwoStart, objTwoStart + new Vector2(Screen.width * 2, 0), timer / objectiveAnimateTime);
				if (nextObjTwo.gameObject.activeSelf)
					nextObjTwo.anchoredPosition = Vector2.Lerp(nextObjTwoStart, objTwoStart, timer / objectiveAnimateTime);
			}
			if (animThree)
			{
				objThree.anchoredPosition = Vector2.Lerp(objThreeStart, objThreeStart + new Vector2(Screen.width * 2, 0), timer / objectiveAnimateTime);
				if (nextObjThree.gameObject.activeSelf)
					nextObjThree.anchoredPosition = Vector2.Lerp(nextObjThreeStart, objThreeStart, timer / objectiveAnimateTime);
			}

			timer += Time.deltaTime;
			yield return null;
		}

		// Next rows are parked on their slot's start position, while completed rows stay pushed
		// right until Reset brings them back with refreshed text.
		nextObjOne.anchoredPosition = objOneStart;
		nextObjTwo.anchoredPosition = objTwoStart;
		nextObjThree.anchoredPosition = objThreeStart;

		animating = false;
	}
}
