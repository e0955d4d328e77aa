/*
 * Defines the objective kinds that ObjectiveInfo maps to classes, and a serializable named
 * objective record ordered by its value field. CompareTo places null first and sorts by ascending
 * target, e.g. 100 before 250.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum ObjectiveType
{
	score,
	combo,
	longJumps,
	time,
	jumps,
	bounces,
	planeCrashes,
	bounceBonuses
}

[System.Serializable]
public class Objective : IComparable<Objective>
{
	public string name;
	public int order;
	public int slotPath;

	public ObjectiveType valueType;

	public int value;

	public Objective(string newName, int newOrder, int newSlotPath, int newPower, ObjectiveType newValueType)
	{
		name = newName;
		order = newOrder;
		slotPath = newSlotPath;
		valueType = newValueType;
		value = newPower;
	}

	public int  CompareTo(Objective other)
	{
		if (other == null)
		{
			return 1;
		}

		return value - other.value;
	}
}
