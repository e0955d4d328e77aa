/// <summary>
/// Objective met once the current run's bounce-bonus count in Stats reaches the target stored by
/// Init; the description switches to singular wording when the target is 1.
/// </summary>
public class BounceBonusObjective : IObjective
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
		if (value == 1)
			return "GET A BOUNCE BONUS";
		else
			return "GET " + value + " BOUNCE BONUSES";
	}

	public int GetValue()
	{
		return value;
	}

	public bool CheckCompletion()
	{
		if (Stats.instance.GetCurrentStats().noOfBounceBonuses >= value)
		{
			return true;
		}

		return false;
	}
}
