/*
 * A survival-time objective: it counts as complete whenever current game time exceeds the target
 * seconds and the game is not over, and this is recomputed on each call rather than stored.
 */
using UnityEngine;

public class TimeObjective : IObjective
{
    private int value;
    private ObjectiveType type;

    #region IObjective
    public void Init(ObjectiveType type,int value)
    {
        this.value = value;
        this.type = type;
    }
    
    public ObjectiveType GetType()
    {
        return type;
    }

    public string GetDescription()
    {
        // A target of zero or less gives no description, only null.
        if (value > 0)
            return "SURVIVE " + value + " SECONDS";
        else
            return null;
    }

    public int GetValue()
    {
        return value;
    }

    public bool CheckCompletion()
    {
        // The test is strictly greater than: with a value of 30, it turns true only once more than
        // 30 seconds have passed.
        if (Stats.instance.GetCurrentGameTime() > value && CubeController.CurrentState != CubeController.State.Gameover)
            return true;
        return false; 
    }
    #endregion
}
