/*
 * An objective met by surviving a plane hit: CheckCompletion reports true once the cube's PlaneHit
 * flag has gone from set to clear between two calls while the game is not over.
 */
using UnityEngine;

public class PlaneCrashObjective :IObjective
{
    private int value;
    private ObjectiveType type;

    private bool planeHitCache;

    #region IObjective
    public void Init(ObjectiveType type, int value)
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
        if (value == 1)
            return "SURVIVE A PLANE CRASH";
        else
            return "SURVIVE " + value + " PLANE CRASHES";
    }

    public int GetValue()
    {
        return value;
    }

    public bool CheckCompletion()
    {
        // Falling-edge test: with PlaneHit seen true on one call and false on the next, outside
        // Gameover, it returns true. The cache is updated only on calls that return false.
        if (planeHitCache && !CubeController.instance.PlaneHit && CubeController.CurrentState != CubeController.State.Gameover)
            return true;
        planeHitCache = CubeController.instance.PlaneHit;
        return false;
    }
    #endregion
}
