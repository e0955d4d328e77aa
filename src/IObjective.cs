/// <summary>
/// Objectives take a type and a value, describe themselves and check completion.
/// </summary>
public interface IObjective
{
	void Init(ObjectiveType type, int value);
	string GetDescription();
	bool CheckCompletion();
}
