/// <summary>
/// Objective met once Score.CurrentScore reaches the target stored by Init, read from Score rather
/// than Stats; e.g. target 500 completes at a score of exactly 500.
/// </summary>
public class ScoreObjective : IObjective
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
        return "GET A SCORE OF " + value;
    }

    public int GetValue()
    {
        return value;
    }

    public bool CheckCompletion()
    {
        if (Score.CurrentScore >= value)
        {
            return true;
        }

        return false;
    }

}
