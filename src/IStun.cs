/// <summary>
/// Reports stun amount and times; Squash and MiniSquash take different direction types.
/// </summary>
public interface IStun
{
	float GetStunAmount();
	float GetSkipTime();
	float GetStunTime();
	void Squash(CubeController.Direction squashDirection);
	void MiniSquash(Collectible.Direction miniSquashDirection);
}
