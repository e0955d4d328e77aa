using UnityEngine;

/// <summary>
/// Data used mainly when creating custom character selection + characters
/// </summary>
public class CharacterInfo{
    public RectTransform rect;
    public bool unlocked;
    public int objectivesNeeded;
    public bool canPurchase;
    public bool premiumCharacter;
    public string uniBillName;
}
