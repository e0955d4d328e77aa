/// <summary>
/// Objective met once the current run's bounce count in Stats reaches the target passed to Init;
/// GetValue and GetType return the values Init stored.
/// </summary>
public class BouncesObjective : IObjective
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
		return "BOUNCE OFF A BALLOON " + value + " TIMES";
	}

	public int GetValue()
	{
		return value;
	}

	public bool CheckCompletion()
	{
		if (Stats.instance.GetCurrentStats().noOfBounces >= value)
		{
			return true;
		}

		return false;
	}
}
