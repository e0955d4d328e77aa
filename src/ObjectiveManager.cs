/*
 * Tracks three parallel chains of objectives, one per slot, built from the inspector ObjectiveInfo
 * arrays, with a saved index into each chain marking the current objective. During gameplay,
 * Update checks each slot's unfinished current objective every frame; when one passes, it is
 * flagged complete and a slide-down banner is queued. The flag stays in memory until
 * IncrementObjectives advances and saves the index, so a completion is kept only once that call is
 * made. GetObjective returns null once a slot's chain is used up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ObjectiveManager : MonoBehaviour
{

	public delegate void ObjectiveEvent();
	public static event ObjectiveEvent objectiveNotification;

	public static ObjectiveManager instance;

	public bool resetObjectives;

	public float notificationDisplayTime;

	public float animateTime;

	public RectTransform notificationRect;
	public Text notificationText;

	public ObjectiveInfo[] objectiveSlotOne;
	public ObjectiveInfo[] objectiveSlotTwo;
	public ObjectiveInfo[] objectiveSlotThree;
	public List<IObjective> listOne, listTwo, listThree;

	private bool slotOneComplete, slotTwoComplete, slotThreeComplete, notificationActive;

	private int oneIndex, twoIndex, threeIndex;

	void Start()
	{
		instance = this;

		// Indices read as 0 on first launch. Once a chain ends, an index can equal or pass the
		// list length, which Update, GetObjective and GetCompletedObjectives all guard or clamp.
		oneIndex = PlayerPrefs.GetInt("oneIndex");
		twoIndex = PlayerPrefs.GetInt("twoIndex");
		threeIndex = PlayerPrefs.GetInt("threeIndex");

		listOne = new List<IObjective>();
		listTwo = new List<IObjective>();
		listThree = new List<IObjective>();

		for (int i = 0; i < objectiveSlotOne.Length; ++i)
			listOne.Add(objectiveSlotOne[i].GetObjective());
		for (int i = 0; i < objectiveSlotTwo.Length; ++i)
			listTwo.Add(objectiveSlotTwo[i].GetObjective());
		for (int i = 0; i < objectiveSlotThree.Length; ++i)
			listThree.Add(objectiveSlotThree[i].GetObjective());
	}

	public bool SlotOneComplete { get { return slotOneComplete; } }

	public bool SlotTwoComplete { get { return slotTwoComplete; } }

	public bool SlotThreeComplete { get { return slotThreeComplete; } }

	void Update()
	{
		if (GameController.CurrentState == GameController.State.Gameplay
			&& CubeController.CurrentState != CubeController.State.Inactive
			&& Stats.instance.GetCurrentStats() != null)
		{
			// Checking stops once the slot is flagged, so each objective raises its banner once,
			// until IncrementObjectives clears the flag.
			if (!slotOneComplete && oneIndex < listOne.Count)
			{
				
				slotOneComplete = listOne[oneIndex].CheckCompletion();

				if (slotOneComplete)
				{
					var notificationText = listOne[oneIndex].GetDescription();
					StartCoroutine(Notify(notificationText));
				}
			}

			if (!slotTwoComplete && twoIndex < listTwo.Count)
			{

				slotTwoComplete = listTwo[twoIndex].CheckCompletion();

				if (slotTwoComplete)
				{
					var notificationText = listTwo[twoIndex].GetDescription();
					StartCoroutine(Notify(notificationText));
				}
			}

			if (!slotThreeComplete && threeIndex < listThree.Count)
			{
				slotThreeComplete = listThree[threeIndex].CheckCompletion();

				if (slotThreeComplete)
				{
					var notificationText = listThree[threeIndex].GetDescription();
					StartCoroutine(Notify(notificationText));
				}
			}
		}
	}

	/// <summary>
	/// A banner waits, polling notificationActive every frame, until the current one finishes. It
	/// slides down by its own height over animateTime, holds for notificationDisplayTime, then
	/// slides back. Each end position is set exactly after its loop because the lerp can stop short
	/// of 1.
	/// </summary>
	private IEnumerator Notify(string text)
	{
		while (notificationActive)
			yield return null;
		notificationActive = true;
		if (text != null)
			notificationText.text = text;
		Vector2 startPos = notificationRect.anchoredPosition;
		Vector2 endPos = startPos + new Vector2(0, -notificationRect.rect.height);
		float timer = 0;

		if (objectiveNotification != null)
			objectiveNotification();

		while (timer <= animateTime)
		{
			notificationRect.anchoredPosition = Vector2.Lerp(startPos, endPos, timer / animateTime);
			timer += Time.deltaTime;
			yield return null;
		}

		notificationRect.anchoredPosition = endPos;

		yield return new WaitForSeconds(notificationDisplayTime);

		timer = 0;

		while (timer <= animateTime)
		{
			notificationRect.anchoredPosition = Vector2.Lerp(endPos, startPos, timer / animateTime);
			timer += Time.deltaTime;
			yield return null;
		}

		notificationRect.anchoredPosition = startPos;

		notificationActive = false;
	}

	public IObjective GetObjective(int no)
	{
		switch (no)
		{
			case 1:
				if (oneIndex < listOne.Count)
					return listOne[oneIndex];
				return null;
			case 2:
				if (twoIndex < listTwo.Count)
					return listTwo[twoIndex];
				return null;
			case 3:
				if (threeIndex < listThree.Count)
					return listThree[threeIndex];
				return null;
		}

		return null;
	}
		
	public void IncrementObjectives()
	{
		if (slotOneComplete)
		{
			slotOneComplete = false;
			oneIndex++;
			PlayerPrefs.SetInt("oneIndex", oneIndex);
		}
		if (slotTwoComplete)
		{
			slotTwoComplete = false;
			twoIndex++;
			PlayerPrefs.SetInt("twoIndex", twoIndex);
		}
		if (slotThreeComplete)
		{
			slotThreeComplete = false;
			threeIndex++;
			PlayerPrefs.SetInt("threeIndex", threeIndex);
		}
	}

	public int GetCompletedObjectives()
	{
		// Each index is clamped to its chain length, so a finished chain counts in full and no
		// more; e.g. indices 3, 7, 2 with lengths 5, 5, 5 give 3 + 5 + 2 = 10.
		return (Mathf.Min(oneIndex, listOne.Count) + Mathf.Min(twoIndex, listTwo.Count) + Mathf.Min(threeIndex, listThree.Count));
	}
}
