using UnityEngine;

/// <summary>
/// Pairs a character prefab with the number of objectives needed to unlock it
/// </summary>
[System.Serializable]
public class ObjectiveCharacter
{
    public GameObject characterPrefab;
    public int objectivesNeeded;
}
