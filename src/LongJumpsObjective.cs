/// <summary>
/// Objective met once the current run's long-jump count in Stats reaches the target stored by Init;
/// Init has to run before CheckCompletion, because an uninitialised target is 0.
/// </summary>
public class LongJumpsObjective : IObjective
{

    private int value;
    private ObjectiveType type;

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
        return "GET " + value + " LONG JUMPS";
    }

    public int GetValue()
    {
        return value;
    }

    public bool CheckCompletion()
    {
        if (Stats.instance.GetCurrentStats().noOfLongJumps >= value)
        {
            return true;
        }

        return false;
    }
}
